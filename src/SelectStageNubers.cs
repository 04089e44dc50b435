/*
 * Serializable holder grouping six TownNumber references, one per column.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectStageNubers{
	public TownNumber OneCol;
	public TownNumber TwoCol;
	public TownNumber TreeCol;
	public TownNumber FourCol;
	public TownNumber FiveCol;
	public TownNumber SixCol;
}
