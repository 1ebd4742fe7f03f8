// The wanted level and the police: CrimeRate, the police car (CarMotor), its officer (EnemyController)
// and the waypoint police car (MoveObject), on the example's scene.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Utility;
using Xunit;
using ZENVOVIK;
using static Example.SceneKit;

namespace Tests
{
	/// <summary>
	/// Every test here drives the example scene through Seconds and EngineHost, then ends by
	/// asserting that Errors() is empty, so any exception logged during the scenario fails it.
	/// </summary>
	public class PoliceTests : GameTest
	{
		/// <summary>
		/// The wanted level is read as the number of active children under the UI's private
		/// crimeBar, not from a field: with three star objects switched on, this returns 3 however
		/// many children the bar has.
		/// </summary>
		int Stars() { Transform bar = Get<Transform>(Scene.UI, "crimeBar"); return Enumerable.Range(0, bar.childCount).Count(i => bar.GetChild(i).gameObject.activeSelf); }

		/// <summary>
		/// Destroyed cars drop out of FindObjectsOfType, so the length of this array is the number
		/// of police cars still in the scene.
		/// </summary>
		static CarMotor[] Cars() { return Object.FindObjectsOfType<CarMotor>(); }

		/// <summary>The player's bat strikes the officer, as its trigger would.</summary>
		void Bat(EnemyController officer)
		{
			// Passing true includes inactive children, so the bat is found by name even when it is
			// not the weapon the player is holding.
			GameObject bat = Scene.Player.GetComponentsInChildren<PedestrianKiller>(true).First(k => k.name == "BaseBallBat").gameObject;
			// The bat's OnTriggerEnter handler runs with the officer's collider without either
			// body having to move into contact.
			EngineHost.Send(bat, "OnTriggerEnter", officer.GetComponent<Collider>());
		}

		[Fact]
		public void CrimeFromCashCallsPoliceAndTheLevelResetsEachTimeTheForceIsKilled()
		{
			Seconds(3f);
			// Two rounds show that killing the force resets the level: the second 1000 cash gives
			// one star and one car again, not two of each.
			for (int round = 0; round < 2; round++)
			{
				// The cash counts as a crime: it raises one star and spawns one car more than 100
				// units from the player.
				Scene.UI.RecieveCash(1000);
				Assert.Equal(1, Stars());
				CarMotor car = Assert.Single(Cars());
				Assert.True(Vector3.Distance(car.transform.position, Scene.Player.transform.position) > 100f);
				Seconds(2.5f);
				Bat(car.GetComponentInChildren<EnemyController>());
				Seconds(3.5f);
				// 3.5 seconds after the bat hit, the stars are cleared and the car is gone.
				Assert.Equal(0, Stars());
				Assert.Empty(Cars());
			}
			Assert.Empty(Errors());
		}

		[Fact]
		public void PoliceLostFarFromThePlayerAreReplacedWithinASecond()
		{
			Seconds(3f);
			Scene.UI.RecieveCash(1000);
			CarMotor first = Assert.Single(Cars());
			// Moving the player to x = -400 leaves the car far behind, and within 1.1 seconds a
			// different car replaces it at the same level.
			Scene.Player.transform.position = new Vector3(-400f, 0f, 0f);
			Seconds(1.1f);
			CarMotor second = Assert.Single(Cars());
			Assert.NotSame(first, second);
			Assert.Equal(1, Stars());
			Assert.Empty(Errors());
		}

		[Fact]
		public void APoliceCarStuckAfterDrivingAWhileIsReplacedAtTheNextCheck()
		{
			Seconds(3f);
			Scene.UI.RecieveCash(1000);
			CarMotor car = Assert.Single(Cars());
			// By 6.2 seconds the car is driving; setting its agent speed to zero leaves it stuck,
			// and the next check within 5 seconds replaces it.
			Seconds(6.2f);
			Assert.True(car.policeCarData.canMove);
			car.agent.speed = 0f;
			Seconds(5f);
			// Unity's overloaded == treats a destroyed object as null, so this confirms that the
			// stuck car was destroyed.
			Assert.True(car == null);
			Assert.Single(Cars());
			Assert.Empty(Errors());
		}

		[Fact]
		public void ADestroyedPoliceCarIsReplacedAndTheOtherOfficerCanStillBeKilled()
		{
			Seconds(3f);
			// 3000 cash gives three stars and at least two cars in the private policeCar list.
			Scene.UI.RecieveCash(3000);
			var cars = Get<System.Collections.Generic.List<GameObject>>(Scene.Crime, "policeCar");
			GameObject destroyed = cars[0], other = cars[1];
			Scene.Crime.DestroyCar(destroyed);
			Seconds(2.5f);
			Assert.True(destroyed == null);
			// Two cars remain after one was destroyed, so a replacement has spawned; killing the
			// other officer then leaves only that replacement, and the level stays at 3.
			Assert.Equal(2, Cars().Length);
			Bat(other.GetComponentInChildren<EnemyController>());
			Seconds(3.5f);
			Assert.True(other == null);
			Assert.Single(Cars());
			Assert.Equal(3, Stars());
			Assert.Empty(Errors());
		}

		[Fact]
		public void ThePoliceCarChasesStopsNearTheSlowPlayerAndLetsTheOfficerOut()
		{
			Seconds(3f);
			Scene.UI.RecieveCash(1000);
			CarMotor car = Cars()[0];
			EnemyController officer = car.GetComponentInChildren<EnemyController>();
			Seconds(4f);
			Assert.True(car.policeCarData.canMove);
			Seconds(8f);
			// Once stopped near the player, the car halts 9 to 10.5 units away and turns child 1
			// between 90 and 100 degrees.
			Assert.False(car.policeCarData.canMove);
			Assert.InRange(Vector3.Distance(car.transform.position, Scene.Player.transform.position), 9f, 10.5f);
			Assert.InRange(car.transform.GetChild(1).localEulerAngles.y, 90f, 100f);
			Assert.False(car.agent.enabled);
			// With the car's agent off and the obstacle on child 0 switched on, the parked car
			// blocks the navmesh instead of steering; the officer is unparented and walks on its
			// own agent.
			Assert.True(car.transform.GetChild(0).GetComponent<NavMeshObstacle>().enabled);
			Assert.Null(officer.transform.parent);
			Assert.True(officer.agent.enabled);
			Assert.Empty(Errors());
		}

		[Fact]
		public void ThePoliceCarRammingThePlayersCarDamagesItAndTheOfficerShootsTheCar()
		{
			Seconds(3f);
			// The player enters the car through its OnTriggerStay with the player's collider and
			// the EnterOrExitVehicle press; three seconds later it is the lastRealVehicle.
			EngineHost.Send(Scene.Car.gameObject, "OnTriggerStay", Scene.Player.GetComponent<Collider>());
			Press("EnterOrExitVehicle");
			Seconds(3f);
			Assert.Same(Scene.Car, MainManager.MAIN_MANAGER.lastRealVehicle);
			Scene.UI.RecieveCash(1000);
			Seconds(2f);
			CarMotor car = Cars()[0];
			Scene.Car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 8f);
			EngineHost.RunFrame();
			// One frame after the player's car is given a velocity of 8 along z, the police car's
			// carSpeed reads 8 to three decimal places.
			Assert.Equal(8f, car.policeCarData.carSpeed, 3);
			Scene.Car.GetComponent<Rigidbody>().velocity = Vector3.zero;
			// The velocity is zeroed before the ram, and a single collision adds exactly one hit
			// and moves the car's health bar onto the player's car.
			EngineHost.Send(car.gameObject, "OnCollisionEnter", new Collision(Scene.Car.GetComponent<Collider>()));
			Assert.Equal(1, Scene.Car.bulletHitCount);
			Assert.Same(Scene.Car.transform, Scene.UI.carhealth.transform.parent);
			// Over 15 seconds the officer keeps hitting the car while the player inside keeps a
			// life of 100.
			Seconds(15f);
			Assert.True(Scene.Car.bulletHitCount > 1);
			Assert.Equal(100f, Scene.PlayerPedestrian.life);
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheOfficerShootsThePlayerFromItsStoppingDistanceAndABatHitRagdollsIt()
		{
			Seconds(3f);
			Scene.UI.RecieveCash(1000);
			EnemyController officer = Cars()[0].GetComponentInChildren<EnemyController>();
			Seconds(16f);
			// After 16 seconds the officer stands within its stoppingDistance and has already
			// wounded the player.
			Assert.True(Vector3.Distance(officer.transform.position, Scene.Player.transform.position) <= officer.agent.stoppingDistance);
			Assert.True(Scene.PlayerPedestrian.life < 100f);
			Bat(officer);
			Assert.False(officer.alive);
			Assert.Equal("Untagged", officer.tag);
			Assert.False(officer.agent.enabled);
			// The Hips rigidbody is no longer kinematic, so the body falls as a ragdoll.
			Assert.False(officer.transform.Find("Hips").GetComponent<Rigidbody>().isKinematic);
			float life = Scene.PlayerPedestrian.life;
			Seconds(3f);
			// The player's life does not change in the three seconds after the officer dies, so
			// the officer's shooting has ended.
			Assert.Equal(life, Scene.PlayerPedestrian.life);
			Assert.True(officer == null);
			Assert.Equal(0, Stars());
			Assert.Empty(Errors());
		}

		[Fact]
		public void TheWaypointPoliceCarStopsAtTheWaypointNearestThePlayerAndPutsOutAnOfficer()
		{
			MoveObject mover = null;
			GameObject officer = null;
			EngineHost.BuildScene(() =>
			{
				WaypointCircuit circuit = Make<WaypointCircuit>("Circuit");
				// The four waypoints lie at z = -40, -30, -20 and -10, and the car starts on the
				// first one.
				for (int i = 0; i < 4; i++) Go("Waypoint_" + i, circuit.transform).transform.position = new Vector3(0f, 0f, -40f + 10f * i);
				officer = Go("WaypointOfficer", Scene.Prefabs);
				mover = Make<MoveObject>("WaypointPoliceCar");
				mover.transform.position = new Vector3(0f, 0f, -40f);
				mover.circuit = circuit;
				mover.canMove = true;
				Set(mover, "policePrefab", officer);
			});
			Seconds(3f);
			Assert.True(mover.canMove);
			// After 3 seconds the car has left its start.
			Assert.True(mover.transform.position.z > -40f);
			Seconds(5f);
			Assert.False(mover.canMove);
			// progressNum 3 is Waypoint_3 at z = -10, the last of the four, where the car stops.
			Assert.Equal(3, mover.progressNum);
			GameObject put = Get<GameObject>(mover, "police");
			Assert.Equal("WaypointOfficer(Clone)", put.name);
			// The officer's clone is put out exactly 2 units from the car.
			Assert.Equal(2f, Vector3.Distance(put.transform.position, mover.transform.position), 3);
			Assert.Empty(Errors());
		}
	}
}
