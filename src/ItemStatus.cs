/*
 * Inspector-set bonus amounts that ItemAI copies into its ItemInfo at Start.
 */
using UnityEngine;

public class ItemStatus : MonoBehaviour {

	public ItemType type;
	public int LifeRecoveryPoint;
	public int PowerGageUpPoint;
	public int ScoreUpPoint;
	public int AtkUpPoint;

}
