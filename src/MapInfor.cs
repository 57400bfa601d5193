/// <summary>
/// The fixed table of maps. Map indices start at 1, as LevelPicker and GameController count them.
/// </summary>
public class MapInfor {
	private static readonly MapInfor[] MAPS = new MapInfor[] {
		new MapInfor("City", 10),
		new MapInfor("Desert", 10),
		new MapInfor("Mountain", 10)
	};

	public readonly string Name;
	public readonly int LevelCount;

	private MapInfor(string name, int levelCount) {
		this.Name = name;
		this.LevelCount = levelCount;
	}

	public static int Length {
		get {
			return MAPS.Length;
		}
	}

	public static MapInfor GetMap(int index) {
		return MAPS[index - 1];
	}
}
