/// <summary>
/// Static game settings and the respawn point (saved by H_Core).
/// </summary>
public static class AdvCnfg
{
	// Where the ship comes back after a lost fight: map position and map number (-1 = none).
	public static float Respoun_X = 0f;
	public static float Respoun_Y = 0f;
	public static int Respoun_Map = -1;

	public static string LastVisitedTown = string.Empty;

	// Sea units per unit of a cannon's or ammunition's range.
	public static float DistanceEtalon = 1f;

	// World map sailing speed factor and game hours per second of sailing.
	public static float MapSpeed_K = 1f;
	public static float Time_Speed = 1f;

	// Fee to enter a port whose faction does not grant access, and the reputation that grants it.
	public static int PortEnterPrice = 500;
	public static int_z Frac_town_acces = new int_z(-250);

	// Set after a lost landing: the next port must be entered before sailing on.
	public static bool RequirePortEnter = false;

	// Chance in percent (before the heal skill) that a fallen crewman dies instead of coming back wounded.
	public static int PercentKill = 60;
}
