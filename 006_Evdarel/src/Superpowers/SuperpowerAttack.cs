/*
 * Immutable record of an attack on a superpower at a timestamp. Empty uses target -1 and time 0.
 */
namespace Evdarel.Superpowers
{
	public readonly struct SuperpowerAttack
	{
		public readonly int   TargetSuperpower;
		public readonly float Timestamp;

		public SuperpowerAttack(int targetSuperpower, float timestamp)
		{
			TargetSuperpower = targetSuperpower;
			Timestamp        = timestamp;
		}

		public static SuperpowerAttack Empty => new SuperpowerAttack(-1, 0);
	}
}
