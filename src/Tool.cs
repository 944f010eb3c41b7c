using UnityEngine;

/// <summary>
/// One asset per tool, holding display data, tier cost and the coin bonus.
/// </summary>
[CreateAssetMenu(fileName = "Tool")]
public class Tool : ScriptableObject
{
	//the name of the shopable
	public string ToolName;
	//the sprite to display to user
	public Sprite Sprite;
	//the level that the item starts at
	public int Level;
	//the rate at which item recharges
	public float LoadingRate;
	//percentage that gets added to the coin reward e.g. 0.02, 0.05, 0.1, 0.25, 0.5, 1
	public float CoinRewardPercentage;
	//the amount it costs to step up in tier
	public int Cost;
}
