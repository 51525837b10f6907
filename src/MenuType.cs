/// <summary>
/// The three workshop menus: main workshop, custom paint and decal.
/// </summary>
public enum MenuType {
	workshop,
	customPaint,
	decal
}
