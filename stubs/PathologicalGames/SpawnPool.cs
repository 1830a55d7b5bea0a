//stand-in for PoolManager's SpawnPool (PathologicalGames): pools instances of its prefabs, reusing despawned ones
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public List<GameObject> prefabs = new List<GameObject>();	//the prefabs it knows, filled in by the scene

		private List<Transform> _spawned = new List<Transform>();
		private Dictionary<Transform, GameObject> _prefabOf = new Dictionary<Transform, GameObject>();

		public int Count { get { return _spawned.Count; } }

		public Transform this[int index] { get { return _spawned[index]; } }

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabs.Find(prefab => prefab.name == prefabName), Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			Transform instance = null;
			int made = 0;
			foreach (KeyValuePair<Transform, GameObject> pair in _prefabOf)
			{
				if (pair.Value != prefab) continue;
				made++;
				if (instance == null && !_spawned.Contains(pair.Key)) instance = pair.Key;
			}
			if (instance == null)
			{
				instance = Instantiate(prefab, pos, rot).transform;
				instance.gameObject.name = prefab.name + (made + 1);
				instance.gameObject.kept = gameObject.kept;	//instances live under the pool, and go with it
				_prefabOf[instance] = prefab;
			}
			instance.position = pos;
			instance.rotation = rot;
			_spawned.Add(instance);
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (_spawned.Remove(instance)) instance.gameObject.SetActive(false);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnLater(instance, seconds));
		}

		private IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}

		public void DespawnAll()
		{
			foreach (Transform instance in _spawned.ToArray()) Despawn(instance);
		}
	}
}
