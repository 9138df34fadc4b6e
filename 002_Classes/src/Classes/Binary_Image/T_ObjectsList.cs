/*
 * Wraps a list of T_Object. Remove ignores an out-of-range index, and the indexer returns null for
 * one. IndexOfMaximumAreaObjects returns the first object with the largest area, or -1 when the
 * list is empty. ClearObjectsByArea removes every object whose area is at most the limit, both
 * from the list and, through T_RemoveObject, from the given binary matrix.
 */
using System.Collections.Generic;

namespace ImageLib.Classes.Binary_Image
{
    public class T_ObjectsList
    {
        private List<T_Object> arr;
        public T_ObjectsList()
        {
            arr = new List<T_Object>();
        }
        public void Add(T_Object obj)
        {
            arr.Add(obj);
        }
        public int Count
        {
            get { return arr.Count; }
        }
        public void Remove(int Index)
        {
            if (Index < arr.Count && Index >= 0)
                arr.RemoveAt(Index);
        }
        public void Clear()
        {
            arr.Clear();
        }
        public T_Object this[int Index]
        {
            get
            {
                if (Index < arr.Count && Index >= 0)
                    return arr[Index];
                else
                    return null;
            }
        }
        public int IndexOfMaximumAreaObjects()
        {
            int index = -1;
            for (int i = 0; i < arr.Count; i++)
            {
                // The strict > keeps the earliest of several objects with equal area.
                if (index == -1 || arr[i].area > arr[index].area)
                    index = i;
            }
            return index;
        }
        public void ClearObjectsByArea(T_Matrix_Binary matrix, int area)
        {
            T_RemoveObject remove = new T_RemoveObject();
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i].area <= area)
                {
                    remove.RemoveObjectVoid(matrix, arr[i]);
                    arr.RemoveAt(i);
                    // RemoveAt shifts the next object into slot i, so i steps back and that object
                    // is checked too.
                    i--;
                }
            }
        }
    }
}
