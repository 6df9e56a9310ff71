/// <summary>
/// Command codes of an event script (CMD.cmd), named by what Events, NewGlobalMap, TownDetector and
/// M_Event_ResultWin do with each.
/// </summary>
public enum CommandTypes
{
	/// <summary>WAIT: NewGlobalMap counts hours in param_int_save; the step passes past param_int[0].</summary>
	WaitHours = 1,
	/// <summary>Text window: param_str[0] text key, param_int 1 = rewards given later, 2 = pick one.</summary>
	ShowText = 9,
	/// <summary>Reward slot after a text: param_int[0] item code (-200/-2 money, -201/-202/-203 rolls), param_int[1] count.</summary>
	Reward = 11,
	/// <summary>Quest ships param_ship at param_vec3 (x, z offset from the player, y heading), faction param_int[0..1]; passes when all are defeated.</summary>
	SpawnShips = 33,
	/// <summary>Town on map param_int[0], faction param_int[1], at param_flo[0..1] (sea units), rotation param_flo[2]; services param_str, goods param_tovar, price % param_int_save.</summary>
	Town = 34,
	/// <summary>IF: entering the town of param_event[0].</summary>
	GoToEvent = 36,
	/// <summary>IF: entering every town of param_event; param_bool[m] marks the visited ones.</summary>
	VisitEvents = 37,
	/// <summary>param_str[0]: a text key appended to the text window before it.</summary>
	TextExtension = 38,
	/// <summary>IF: the ship inside one of the circles param_vec3 (map x, map y, radius) on map param_int[0].</summary>
	SailToArea = 41,
	/// <summary>IF: the ship at the landing point param_flo[0..1] (sea units) on map param_int[0] starts a scripted landing; a won landing passes it.</summary>
	LandingPoint = 77,
	/// <summary>IF: micro location param_str[0] on map param_int[0] at param_flo[0..1] (sea units), rotation param_flo[2]; passes when the ship reaches it.</summary>
	MicroLocation = 78,
	/// <summary>Ends the event: param_event start with DaysTo_Block = param_int[0]; faction param_int[1] gains param_int[2] reputation.</summary>
	EndEvent = 301,
	/// <summary>Fort on map param_int[0], faction param_int[1], placed like a town.</summary>
	Fort = 321
}
