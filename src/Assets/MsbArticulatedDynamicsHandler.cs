// Plain stand-in for Galvitia's articulated dynamics (the hair and cloth spring solver): there is no
// physics here, so the joints keep the pose their animation gives them.
namespace Galvitia
{
	[System.Serializable]
	public class MsbArticulatedDynamicsHandler
	{
		public void Init( MsbHandler owner ) {}
		public void CalculateHierarchyMatrix() {}
		public void DoWork() {}
		public void Flush() {}
	}
}
