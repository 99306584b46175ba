/*
 * Base of the training states; keeps the TrainingMain owner that they read and update.
 */
namespace Star
{
	/// <summary>
	/// トレーニングシーンのステートの基底.
	/// </summary>
	public abstract class TrainingState : GameStateBase
	{
		protected TrainingMain m_Owner;

		public TrainingState(TrainingMain owner)
		{
			m_Owner = owner;
		}
	}
}
