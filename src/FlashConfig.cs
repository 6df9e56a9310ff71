/// <summary>Gamepad actions at sea, as indices into H_input.Gamepad_Map (the presets' slots:
/// 0 back, 2 Y, 3 A, 4 X, 6-9 d-pad, 11 right stick click, 12/14 bumpers, 13/15 triggers).</summary>
public static class FlashConfig
{
	public static class Controll
	{
		public enum joy_map
		{
			FireMode = 2,
			All_up = 3,
			// Slot 4 plans the course on the world map (NewGlobalMap), so the exit has a slot of its own.
			Exit = 0,
			Artef_1 = 6,
			Artef_2 = 7,
			Artef_3 = 8,
			Artef_4 = 9,
			Cam_zoom = 11,
			Port_left = 12,
			Trj_down = 13,
			Port_right = 14,
			Trj_up = 15
		}
	}
}
