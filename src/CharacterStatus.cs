/*
 * Per-object stats, and Shoot doubles AtkPower when AtkPowerUp is positive.
 */
using UnityEngine;

public class CharacterStatus : MonoBehaviour 
{
	public int 	HP;
	public int 	AtkPower;
	public int	PowerGage;
	public bool	died;
	public int	ScorePoint;
	public int	ScoreUp;
	public int	AtkPowerUp;
}
