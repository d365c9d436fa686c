/*
 * Sorting layer names kept as compile-time constants.
 */
using UnityEngine;

class SortingLayers
{
	public const string DEFAULT = "Default";
	public const string EFFECTS = "Effects";
	public const string GUI = "GUI";
	public const string TOP_EFFECTS = "TopEffects";
}
