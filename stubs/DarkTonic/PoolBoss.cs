// Replacement for Dark Tonic's Core GameKit PoolBoss asset-store plug-in: a pool of copies per
// prefab, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
	public static class PoolBoss
	{
		static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();
		static readonly HashSet<Transform> free = new HashSet<Transform>();

		/// <summary>
		/// Reuses a despawned copy of the prefab or makes one, places it at the root and activates
		/// it, then sends it OnSpawned. The rotation is not applied: transforms keep Euler angles.
		/// </summary>
		public static Transform SpawnInPool(Transform transToSpawn, Vector3 position, Quaternion rotation)
		{
			if (!pools.TryGetValue(transToSpawn, out List<Transform> pool))
			{
				pools[transToSpawn] = pool = new List<Transform>();
			}
			pool.RemoveAll(t => !t);
			Transform spawned = pool.Find(free.Contains);
			if (spawned == null)
			{
				spawned = Object.Instantiate(transToSpawn);
				pool.Add(spawned);
			}
			free.Remove(spawned);
			spawned.parent = null;
			spawned.position = position;
			spawned.gameObject.SetActive(true);
			spawned.gameObject.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
			return spawned;
		}

		/// <summary>
		/// Sends OnDespawned (unless skipped), deactivates the copy and frees it for the next spawn.
		/// </summary>
		public static void Despawn(Transform transToDespawn, bool skipDespawnedMessage = false)
		{
			if (!skipDespawnedMessage)
			{
				transToDespawn.gameObject.SendMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
			}
			transToDespawn.gameObject.SetActive(false);
			free.Add(transToDespawn);
		}
	}
}
