// Stands in for the sign-in client: a local user who is always signed in, named from the environment.
using System;

namespace Assets.GameClients
{
	public static class GenericGameClient
	{
		public static bool IsInitialized() { return true; }
		public static bool IsUserSigned() { return true; }
		// PROGRAM_USER, else USER, else "player"; never throws.
		public static string Uname()
		{
			foreach (var v in new[] { "PROGRAM_USER", "USER" })
			{
				string s = Environment.GetEnvironmentVariable(v);
				if (!string.IsNullOrWhiteSpace(s)) return s.Trim();
			}
			return "player";
		}
	}
}
