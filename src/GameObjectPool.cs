using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of one prefab from Resources. The prefab is loaded on the first Pop, so a pool
/// can be created in a static field before the scene is ready.
/// </summary>
public class GameObjectPool
{
    private readonly string _resPath;
    private GameObject _prefab;
    private readonly Queue<GameObject> _pool = new Queue<GameObject>();

    public GameObjectPool(string resPath)
    {
        _resPath = resPath;
    }

    public GameObject Pop()
    {
        while (_pool.Count > 0)
        {
            // Objects destroyed with their scene are skipped.
            GameObject go = _pool.Dequeue();
            if (go)
            {
                go.SetActive(true);
                return go;
            }
        }

        if (!_prefab)
        {
            _prefab = Resources.Load<GameObject>(_resPath);
        }
        return Object.Instantiate(_prefab);
    }

    public void Push(GameObject go)
    {
        if (!go)
        {
            return;
        }
        go.SetActive(false);
        _pool.Enqueue(go);
    }
}
