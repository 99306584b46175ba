/*
 * Particle emitter chunk constants: four color curves of four points each.
 */
namespace Galvitia
{
	public static class ParticleTools
	{
		public const int PARTICLE_EMITTER_CHUNK_COLORCURVE_NUM = 4;
		public const int PARTICLE_EMITTER_CHUNK_COLORCURVE_POINT_NUM = 4;
	}
}
