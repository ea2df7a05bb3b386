/*
 * Tile sets fall in two groups: the ten regions Prison through Overgrowth, then TOTAL_REGIONS
 * (10), then shared sets that are not regions.
 */
namespace TelraNix.Bastille
{
	public enum TileSets
	{
		Prison,
		Cave,
		Forest,
		Cathedral,
		Desert,
		Library,
		StainedGlass,
		Egypt,
		Hell,
		Overgrowth,

		TOTAL_REGIONS,

		Gadgets,
		Creatures,
		Goat,
		Particles,
		GUI,
		TitleScreen,
		TitleText,
		TitleWindow,
		Map,
		MtbLogo,
		Controller,
		Mouse,
		Mouse_Zombie,
		SheepGodRay,
		MenuMapBackground,
		GuiElements,
		FinalShot,
	}
}
