using System.Collections.Generic;
using UnityEngine;

namespace Talnofen.Utils
{
    /// <summary>
    /// Hands out active instances of a prefab, reusing the ones given back before making new ones.
    /// </summary>
    public class BehaviourPool<T> : MonoBehaviour where T : MonoBehaviour
    {
        [SerializeField]
        private T _prefab;

        private Stack<T> _free = new Stack<T>();

        public T GetNext()
        {
            if (_free.Count > 0)
            {
                T item = _free.Pop();
                item.gameObject.SetActive(true);
                return item;
            }
            return Instantiate(_prefab, transform);
        }

        public void AddToPool(T item)
        {
            item.gameObject.SetActive(false);
            _free.Push(item);
        }
    }
}
