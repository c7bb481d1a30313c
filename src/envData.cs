namespace Yandere {
public partial class Main {
	public partial class envData {
		/// <summary>
		/// Settings a first start begins with (a stored "env1" record overwrites them on load).
		/// email and lockItem get a slot per character number and per item number.
		/// </summary>
		public envData() {
			uuid = System.Guid.NewGuid().ToString();
			uniqueStr = System.Guid.NewGuid().ToString("N");	// tells this device's posts apart online
			BloodOK = true;			// as Main.BloodOk
			BloodOK2 = true;
			ZombieSpawn = 1;		// as Main.ZombieSpawn
			rotateSpeed = 1f;
			cameraSpeed = 1f;
			autoCameraSpeed = 1f;
			email = new int[256];	// read flag per character number
			lockItem = new int[100];	// per item number of setLockItems (2..67)
			userName = string.Empty;	// empty: the generated name is used
			loverName = string.Empty;
			quality = 1;			// middle
			shadow = true;
			outline = true;
			polMax = 1;
			cars = 5;				// one of 0, 3, 5, 7, 10, 15
			vol1 = 1f;				// BGM 100%
			vol2 = 1f;				// sound 100%
			studentMax = -1;		// every student
		}
	}
}
}
