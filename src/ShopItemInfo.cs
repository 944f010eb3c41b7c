/*
 * Asset created from the editor that holds a shop entry's name, sprite, cost, biome text and
 * loading rate.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Shop Item", menuName = "Shop Item")]
public class ShopItemInfo : ScriptableObject
{
    public string Name;
    public Sprite Sprite;
    public int Cost;
    public string BiomeList = "Biomes: ";
    public float LoadingRate = 2f;
}
