// A plain stand-in for the VehiclePhysics asset: only what carControl calls. No vehicle simulation:
// the example host moves the car, and not at all once its engine has no peak torque left.
using UnityEngine;

namespace VehiclePhysics {

	public class VehicleBehaviour : MonoBehaviour {
		public VehicleBase vehicle { get { return GetComponent<VehicleBase>(); } }
	}

	public class VehicleBase : MonoBehaviour {
		public Rigidbody cachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class VPVehicleController : VehicleBase {
		public Engine engine = new Engine();
	}

	public class Engine {
		public float peakRpm;
		public float peakRpmTorque;
	}
}
