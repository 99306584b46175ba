/*
 * Builds a user-character wrapper from the nowUserCharaData of an edit simulation parameter. The
 * generic subclass also keeps that parameter under its concrete type for overrides to read.
 */
namespace Star
{
	/// <summary>
	/// CharacterEditSceneで利用するラッパー.
	/// </summary>
	public class CharacterEditSceneCharacterParamWrapper : UserCharacterDataWrapperBase
	{
		/// <summary>
		/// The parameter is dereferenced before the body runs, so it must be non-null even though
		/// overrides elsewhere test their stored copy for null.
		/// </summary>
		public CharacterEditSceneCharacterParamWrapper
		(
			eCharacterDataType characterDataType,
			EditUtility.CharacterEditSimulateParam param
		)
		: base
		(
			characterDataType,
			param.nowUserCharaData
		)
		{
			;
		}
		
	}	// CharacterEditSceneCharacterParamWrapper
	
	public class CharacterEditSceneCharacterParamWrapperExGen< SimulateParamType > : CharacterEditSceneCharacterParamWrapper where SimulateParamType : EditUtility.CharacterEditSimulateParam
	{
		/// <summary>
		/// Holds the same object passed to the base constructor, typed so subclasses reach
		/// simulation-specific fields without casting.
		/// </summary>
		protected SimulateParamType m_Param;

		public CharacterEditSceneCharacterParamWrapperExGen
		(
			eCharacterDataType characterDataType,
			SimulateParamType param
		)
		: base
		(
			characterDataType,
			param
		)
		{
			m_Param = param;
		}
        
	}	// CharacterEditSceneCharacterParamWrapperExGen
}
