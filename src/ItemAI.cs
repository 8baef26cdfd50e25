/*
 * Runs a dropped item. It bounces up on Start, copies its bonus amounts from ItemStatus into an
 * ItemInfo, and after 1.5 seconds, or an earlier GetItem call, glides to height 13 and hands that
 * ItemInfo to the player.
 */
using UnityEngine;

public class ItemAI : MonoBehaviour {

	public ItemType itemType;

	private Transform mytransform;
	private GameObject player;
	private ItemInfo itemInfo;
	private Vector3 targetpos;
	public float jumpforce = 10;
	private bool itemgetflag;
	private float itemgettime;

	void Start () {
		this.mytransform = this.transform;
		// 弾むエフェクト
		this.GetComponent<Rigidbody>().AddForce(this.transform.up * this.jumpforce,ForceMode.Impulse);
		this.player = GameObject.FindWithTag("Player");
		var status = this.GetComponent<ItemStatus>();
		targetpos = new Vector3(mytransform.position.x,13,mytransform.position.z);
		this.itemInfo = new ItemInfo(this.itemType,status.LifeRecoveryPoint,status.PowerGageUpPoint,status.ScoreUpPoint,status.AtkUpPoint);
	}
	
	void Update () {
		if (!itemgetflag) {
			itemgettime += Time.deltaTime;
		}
		if (!itemgetflag && itemgettime > 1.5) {
			GetItem();
		}
		if (itemgetflag) {
			var pos = mytransform.position;
			// Each frame covers 1.5·deltaTime of the remaining gap, so the item slows as it nears;
			// from 12 units away it takes about 1.7 seconds to get within 1 unit.
			pos -= (mytransform.position-this.targetpos) * Time.deltaTime * 1.5f;
			mytransform.position = pos;

			if (Vector3.Distance(this.targetpos,mytransform.position) < 1) {
				player.SendMessage("SetItem",itemInfo);
				SoundManager.Instance.PlaySE(6);

				Remove();

			}
		}
	}

	public void SetItemInfo(ItemInfo info){
	}

	public void GetItem(){
		itemgetflag = true;
		GetComponent<Rigidbody>().isKinematic = true;
	}
    private void Remove()
    {
		Destroy(gameObject);
		Destroy(this);
	}
}
