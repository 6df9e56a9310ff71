/// <summary>The twelve skills, in the order of their indices in Skills.</summary>
public enum SkillTypes
{
	Carpenter, Engineer, FirstAid, Healing, Gunner, AdjustedFire, Mystic, Geomancer, Navigator, Sailor, Dodger, Shooter
}
