// Stand-in for the NewReorderable inspector package: a serialized list with an array's Length and indexer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NewReorderable
{
    public class ReorderableAttribute : PropertyAttribute { }

    [Serializable]
    public class ReorderableArray<T>
    {
        [SerializeField] protected List<T> array = new List<T>();
        public int Length { get { return array.Count; } }
        public T this[int index] { get { return array[index]; } set { array[index] = value; } }
    }
}
