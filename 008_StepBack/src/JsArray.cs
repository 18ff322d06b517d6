using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace StepBack
{
    /// <summary>
    /// List with script-style members. Only push, shift, splice and the copy in forEach take the
    /// lock; the other List methods do not.
    /// </summary>
    public class JsArray<T> : List<T>
    {
        object arrLock = new object();
        public void push(T item)
        {
            lock (arrLock)
            {
                base.Add(item);
            }
        }


        public T shift()
        {
            lock (arrLock)
            {
                // Throws if the array is empty.
                T item = base[0];
                this.RemoveAt(0);
                return item;
            }
        }


        public void splice(int start, int deleteCount, params T[] items)
        {
            lock (arrLock)
            {
                JS.splice(this, start, deleteCount, items);
            }
        }

        public int indexOf(T item) => base.IndexOf(item);


        public double length => base.Count;

        /// <summary>
        /// Runs the action over a snapshot, so it may change this array without breaking the loop.
        /// </summary>
        public void forEach(Action<T> action)
        {
            JsArray<T> tempArr = new JsArray<T>();
            lock(arrLock)
            {
                tempArr.AddRange(this.ToArray());
            }
            foreach (var ent in tempArr)
                action(ent);
        }

    }
}
