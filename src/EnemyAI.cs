/*
 * Steers a NavMeshAgent toward the object named Goal with a random speed bonus. It destroys the
 * enemy once it comes within RemoveDistance of that goal.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour 
{
	private Transform mytransform;
	private Transform target;
	private NavMeshAgent agent;
	//Goalに着いたと判断する最低距離
	public float	RemoveDistance;
	[Range(0.0f, 5.0f)]
	[SerializeField]
	public float RandomSpeedRange;

	// Use this for initialization
	void Start () 
	{
		mytransform = transform;
		agent = GetComponent<NavMeshAgent>();
		target = GameObject.Find("Goal").transform;

		//目的地を設定
		agent.SetDestination(target.position);
		// The bonus lies between 0 and RandomSpeedRange, so enemies with the same base speed
		// spread out.
		agent.speed += Random.Range(0.0f, RandomSpeedRange);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if(Vector3.Distance(mytransform.position, target.position) < RemoveDistance )
		{
			Destroy(this.gameObject);
			Destroy(this);

		}
	}
}
