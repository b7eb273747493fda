/*
 * Serialized fields for one planet on the path; the two colors are stored as HTML color strings.
 */
namespace BellaLix {
	using PathSystem;

	public class PathPlanetData : PathNodeData {
		public string name;
		public string color1;
		public string color2;
		public int difficulty;
		public int starsToUnlock;
		public bool tutorial;
		public bool giant;
	}
}
