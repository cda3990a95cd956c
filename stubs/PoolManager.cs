// Replacement for PathologicalGames' PoolManager, written for this project: named pools that
// instantiate a prefab once and reuse its despawned instances.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        /// <summary>
        /// Reuses a despawned instance of the prefab, or makes one, then places and activates it.
        /// </summary>
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            var instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
            if (instance == null)
            {
                instance = Instantiate(prefab, position, rotation).transform;
                prefabOf[instance] = prefab;
            }
            despawned.Remove(instance);
            instance.position = position;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (!despawned.Contains(instance))
            {
                despawned.Add(instance);
            }
        }
    }
}
