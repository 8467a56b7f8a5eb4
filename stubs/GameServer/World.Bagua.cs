// Stand-in for the game server's world, lets the project's code run here: the Eight Diagrams (聚宝八卦):
// one diagram lights every period, each diagram holds its prize, each lit diagram taken fills the gouyu
// gauge by one, a full gauge gives the gouyu prize.
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		public WorldBagua bagua = new WorldBagua();
	}

	public class WorldBagua
	{
		public int period = 2700;		// seconds a diagram takes to light (EightDiagrams.period)
		public List<WorldReward> cells = new List<WorldReward>();	// the prize of diagram 0..7 (EightDiagramsCell.Location)
		public WorldReward gouyu = new WorldReward();	// the prize of the full gauge
		public int gouyuPoints = 8;		// the gauge's points (EightDiagramsCenter: 0-8)
	}

	public partial class WorldCharacter
	{
		public long baguaSince;		// unix seconds the lighting started from (0: not yet)
		public int baguaLast = 7;	// the diagram taken last (the next one lights first)
		public int baguaEnergy;		// the gouyu gauge
	}
}
