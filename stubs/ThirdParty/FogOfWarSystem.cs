// Stands in for the third-party fog-of-war package: a small replacement that keeps which world-map
// cells the ship has revealed, and saves and loads them as bytes.
using System;
using System.IO;
using UnityEngine;

namespace SimpleFogOfWar
{
	public enum FogResolution { Low = 32, Medium = 64, High = 128 }

	public class FogOfWarSystem
	{
		public static bool initialized = true;
		public static FogOfWarSystem Instance = new FogOfWarSystem();

		// The world map's extent in map units (x, z) and how far around the ship it reveals.
		public Vector2 worldMin = new Vector2(-2.21f, -1.07f), worldSize = new Vector2(4.452f, 2.17f);
		public float revealRadius = 0.12f;
		FogResolution res = FogResolution.Medium;
		// One byte per cell, width = resolution, height = resolution / 2: 0 hidden, 255 revealed.
		byte[] cells = new byte[(int)FogResolution.Medium * (int)FogResolution.Medium / 2];

		public FogResolution Resolution { get { return res; } }
		int W { get { return (int)res; } }
		int H { get { return (int)res / 2; } }

		public void SetResolution(int resolution)
		{
			res = (FogResolution)resolution;
			cells = new byte[W * H];
		}

		public byte[] GetPersistentData() { return (byte[])cells.Clone(); }

		public void LoadPersistentData(byte[] data)
		{
			Array.Clear(cells, 0, cells.Length);
			Array.Copy(data, cells, Math.Min(data.Length, cells.Length));
		}

		// Reveals every cell whose centre lies within revealRadius of the map position (x, z).
		public void ExternalUpdate(Vector3 pos)
		{
			float cw = worldSize.x / W, ch = worldSize.y / H;
			for (int y = 0; y < H; y++)
				for (int x = 0; x < W; x++)
				{
					float dx = worldMin.x + (x + 0.5f) * cw - pos.x, dz = worldMin.y + (y + 0.5f) * ch - pos.z;
					if (dx * dx + dz * dz <= revealRadius * revealRadius) cells[y * W + x] = 255;
				}
		}

		// The old text save: 16 rows of 32 fog alphas (1 = covered).
		public void LoadFromOldData(float[] data)
		{
			SetResolution((int)FogResolution.Low);
			for (int i = 0; i < data.Length && i < cells.Length; i++) cells[i] = (byte)Mathf.RoundToInt(Mathf.Clamp01(1f - data[i]) * 255f);
		}

		// Version 0: u, v, then the resolution, the byte count and the bytes. Other versions are unknown.
		public void LoadFromSaveVersion(int version, BinaryReader reader, ref float u, ref float v)
		{
			if (version != 0) throw new InvalidDataException("fog save version " + version);
			u = reader.ReadSingle();
			v = reader.ReadSingle();
			SetResolution(reader.ReadInt32());
			LoadPersistentData(reader.ReadBytes(reader.ReadInt32()));
		}
	}
}
