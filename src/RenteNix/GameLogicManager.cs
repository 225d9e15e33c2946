namespace RenteNix
{
	// Which win logic runs the machines (the probabilities config's "logic" attribute).
	public class GameLogicManager
	{
		public enum LogicType
		{
			standard,
			deprecated,
		}

		public LogicType CurentLogic { get; private set; }

		public GameLogicManager(LogicType logic)
		{
			CurentLogic = logic;
		}
	}
}
