/*
 * Builds a track of points from the spline's child transforms, fills them with coins, items and
 * obstacles, and reports the coin and destructible totals to the GameController. Awake caches the
 * sorted spline transforms that generateObstacles walks. The points it creates become children of
 * this object, and SpawnDiamond and SpawnBongo reuse those that received nothing. Start also picks
 * one random ghost prefab and starts a self-rescheduling timer that sends that ghost along the
 * controller's backward track.
 */
using System;
using System.Collections;
using UnityEngine;

public class Obstacles : MonoBehaviour
{
	/// <summary>
	/// Spacing of obstacle slots: every density-th point is an obstacle slot, and the points
	/// between get items.
	/// </summary>
	public int density = 4;
	public int coins;
	private int destructibleObstacles;
	public GameObject[] obstacles;
	public GameObject spline;
	public GameObject[] items;
	public int coinsOnStart;
	private Transform[] transforms;
	/// <summary>
	/// Counts points since the last obstacle slot and is reset to 0 when it reaches density.
	/// </summary>
	private int j;
	private bool diamondGenerated;
	private bool bongoGenerated;
	private bool appleGenerated;

	public GameController control;

	private GameObject ghostPrefab;
	/// <summary>
	/// Set when the armadillo ghost is chosen, so SpawnGhost fixes that ghost's height at -0.48.
	/// </summary>
	private bool armadilloOffsetHack = false;

	
	private void Awake ()
    {
		transforms = GetTransforms (spline);
	}

	private void Start ()
    {
		coins = 0;
		destructibleObstacles  = 0;
		enabled = false;

		// Random.Range with ints excludes the upper bound, so this picks one of the values 0 to 4.
		AnimalType curAnimal = (AnimalType)UnityEngine.Random.Range(0, 5);
		
		switch (curAnimal)
        {
		case AnimalType.ARMADILO:
			ghostPrefab = Resources.Load("Prefabs/Animals/armadilo_ghost") as GameObject;
			armadilloOffsetHack = true;
			break;
		case AnimalType.GORILLA:
			ghostPrefab = Resources.Load("Prefabs/Animals/gorilla_ghost") as GameObject;
			break;
		case AnimalType.HIPO:
			ghostPrefab = Resources.Load("Prefabs/Animals/hipo_ghost") as GameObject;
			break;
		case AnimalType.RHINO:
			ghostPrefab = Resources.Load("Prefabs/Animals/rhino_ghost") as GameObject;
			break;
		case AnimalType.VULTURE:
			ghostPrefab = Resources.Load("Prefabs/Animals/vulture_ghost") as GameObject;
			break;
		default:
			ghostPrefab = Resources.Load("Prefabs/Animals/vulture_ghost") as GameObject;
			break;
		}

		// The int range gives a first delay of 10 to 19 seconds; SpawnGhost reschedules itself the
		// same way, so ghosts keep appearing.
		Invoke ("SpawnGhost", UnityEngine.Random.Range(10, 20));
	}

	
	// Instantiates a ghost model.
	private void SpawnGhost()
    {
        GameObject ghost = Instantiate(ghostPrefab) as GameObject;
		// Picks lane 0, 1 or 2, since the upper bound is exclusive.
		Vector3 laneOffset = control.LaneOffset(UnityEngine.Random.Range(0, 3));
		if (armadilloOffsetHack)
			laneOffset.y = -0.48f;
		ghost.GetComponent<Ghost>().InitWithTrack(control.interp.GetBackwardHermites(), laneOffset);
		ghost.GetComponentInChildren<GhostColider>().control = control;
		Invoke ("SpawnGhost", UnityEngine.Random.Range(10, 20));
	}

	// Places a Diamond at a random position. 
	public void SpawnDiamond ()
    {
		if (! diamondGenerated)
        {
			control.CreatePopup ("You can feel the\ndiamond nearby!");
			ArrayList array = new ArrayList (70);
			diamondGenerated = true;
			Transform pos = null;

			// The candidates are child points with no children, which are the obstacle slots where
			// generateObstacles placed nothing.
			foreach (Transform t in this.transform)
            {
				if (t != transform && t.childCount == 0)	
					array.Add (t);
			}
			
			pos = array [UnityEngine.Random.Range (0, array.Count)] as Transform;
			// Falls back to the first child point if the picked entry is not a Transform.
			if (!pos)
				pos = this.transform.GetChild (0);
			int random = UnityEngine.Random.Range (0, 4);
			GameObject g = (GameObject)Instantiate(items[3]);
			g.transform.parent = pos.transform;
			g.transform.localPosition = control.LaneOffset(random);
			Obstacle obstacle_i = g.GetComponent<Obstacle>();
			obstacle_i.control = this.control;
			Debug.Log ("Spawning diamond at " + pos.name);
		}

	}

	// Places a Bongo at random position.
	public void SpawnBongo ()
    {
		if (! bongoGenerated)
        {
			control.CreatePopup ("You can hear the\nbongo nearby!");
			ArrayList array = new ArrayList (70);
			Transform pos = null;
			
			foreach (Transform t in this.transform)
            {
				if (t != transform && t.childCount == 0)	
					array.Add (t);
			}
			pos = array[ UnityEngine.Random.Range (0, array.Count)] as Transform;
			if (!pos)
				pos = this.transform.GetChild (0);
			int random = UnityEngine.Random.Range (0, 4);
			GameObject g = (GameObject)Instantiate(control.bongo);
			g.transform.parent = pos.transform;
			g.transform.localPosition = control.LaneOffset (random);
			Obstacle obstacle_i = g.GetComponent<Obstacle>();
			obstacle_i.control = this.control;
			Debug.Log ("Spawning bongo at " + pos.name);
			bongoGenerated = true;
		}
	}

	// Sets up entire track of Obstacles, coins and items.
	public void generateObstacles ()
    {

		j = 0;
		// Starts at index 2, so the first two transforms in name order get no point. With density
		// 4, j runs 1, 2 and 3 on item points and reaches 4 on the next point, which becomes an
		// obstacle slot and resets j.
		for (int i = 2; i < transforms.Length; i++)
        {
			j++;
			GameObject go = new GameObject ("point (" + i + ")");
			go.transform.parent = this.transform;
			go.transform.position = transforms [i].position;
			// The last point faces transforms[0], so the orientation wraps back to the start of
			// the track.
			if (i == transforms.Length - 1)
            {
				go.transform.LookAt (transforms [0]);
			}
            else
            {
				go.transform.LookAt (transforms [i + 1]);
			}

			if (j < density)
            {
				// Rolls 0 to 99. A 1 gives the apple (items[2]), once per track. Any other value
				// below 5 gives items[1]. The rest, about 95 in 100, give a coin that is raised
				// 0.5 units and counted in coins.
				int randomItem = UnityEngine.Random.Range (0, 100);
				GameObject item;
				
				if (randomItem == 1 && !appleGenerated)
                {
					int randomLane = UnityEngine.Random.Range (0, 4);
					item = (GameObject)Instantiate(items[2]);
					item.transform.parent = go.transform;
					item.transform.localPosition = control.LaneOffset(randomLane);
					appleGenerated = true;
				}
                else
				if (randomItem < 5)
                {
					int randomLane = UnityEngine.Random.Range (0, 4);
					item = (GameObject)Instantiate(items[1]);
					item.transform.parent = go.transform;
					item.transform.localPosition = control.LaneOffset (randomLane);
					
				}
                else
                {
					int randomLane = UnityEngine.Random.Range(0, 4);
					item = (GameObject)Instantiate(items[0]);
					item.transform.parent = go.transform;
					item.transform.localPosition = control.LaneOffset (randomLane) + new Vector3(0f, .5f, 0);
					coins++;
				}

				// Each item prefab needs an Obstacle component, which gets the controller and may
				// count as destructible.
				Obstacle obstacle_i = item.GetComponent<Obstacle>();
				if (obstacle_i.destructible)
				{
						destructibleObstacles++;
				}

				obstacle_i.control = this.control;

			}
            else
            {
				j = 0;
				// Rolls at or past obstacles.Length leave the slot empty; with 3 prefabs, rolls 3
				// and 4 (2 in 5) place nothing.
				int random = UnityEngine.Random.Range (0, obstacles.Length + 2);
				int randomLane = UnityEngine.Random.Range (0, 4);

				if (random < obstacles.Length)
                {
					GameObject ob = Instantiate(obstacles[random]) as GameObject;
					Obstacle obstacle_i = ob.GetComponent<Obstacle>();
					if (obstacle_i.destructible)
					{
						destructibleObstacles++;
					}

					obstacle_i.control = this.control;
					ob.transform.parent = go.transform;
					ob.transform.localPosition = control.LaneOffset (randomLane);
					ob.transform.localEulerAngles = new Vector3 (ob.transform.localEulerAngles.x, obstacle_i.rotationOffset, 0f);
				}
			}
		}
		
		control.maxCoins = this.coins;
		control.destructibleObstacleNum = destructibleObstacles;
	}

	private Transform[] GetTransforms (GameObject root)
    {
		if (root != null)
        {
			// GetComponentsInChildren includes the root itself, hence the Remove. The rest are
			// sorted as strings, so "p10" sorts before "p2".
			ArrayList transforms = new ArrayList (root.GetComponentsInChildren (typeof(Transform)));

			transforms.Remove (root.transform);
			transforms.Sort (new GameObjectNameComparer ());
			return (Transform[])transforms.ToArray (typeof(Transform));
		}
		else
			return null;
	}

}
