/*
 * Turns a JSON array into a typed list of data objects, creating each element through reflection.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class ArrayData<T> where T:BaseData
    {
        /// <summary>
        ///  пример использования: ArrayData<PresentData>
        /// </summary>
        public ArrayData(JSONNode data):this(data, DateTime.Now){}

        public readonly List<T> List = new List<T>();

        public ArrayData(JSONNode data, DateTime receiveTime)
        {
            var array = data.AsArray;
            // A node that is not an array yields an empty list.
            if (array == null) return;
            for (var i = 0; i < array.Count; i++)
            {
                var item = array[i];
                T baseData;
                // TimerData subclasses are built with (node, receiveTime), and every other T with
                // (node) alone. T must have a public constructor of the chosen shape, otherwise
                // Activator throws.
                if (typeof(T).IsSubclassOf(typeof(TimerData)))
                {
                    baseData = (T)Activator.CreateInstance(typeof(T), new object[]{item, receiveTime});    
                }
                else
                {
                    baseData = (T)Activator.CreateInstance(typeof(T), new object[] { item });
                }
                
                List.Add(baseData);
            }
        }

        public T this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Count
        {
            get { return List.Count; }
        }

    }
}
