using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace StepBack.Helpers
{
    /// <summary>
    /// List with script-style members. Only push, shift, splice and the copy in forEach take the
    /// lock; the other List methods do not.
    /// </summary>
    public class JsArray<T> : List<T>
    {
        object arrLock = new object();

        public JsArray()
        {
        }

        public JsArray(IEnumerable<T> items) : base(items)
        {
        }
        public void push(T item)
        {
            lock (arrLock)
            {
                base.Add(item);
            }
        }


        /// <summary>
        /// Appends several items in order.
        /// </summary>
        public void push(params T[] items)
        {
            lock (arrLock)
            {
                base.AddRange(items);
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
        public int Length => base.Count;

        /// <summary>
        /// A new array of the results of func on each item, in order.
        /// </summary>
        public JsArray<TResult> map<TResult>(Func<T, TResult> func) => new JsArray<TResult>(this.Select(func));

        /// <summary>
        /// A new array of the items for which predicate is true, in order.
        /// </summary>
        public JsArray<T> filter(Func<T, bool> predicate) => new JsArray<T>(this.Where(predicate));

        /// <summary>
        /// Sorts in place by the sign of compare(a, b), as a script comparator returns it.
        /// </summary>
        public void sort(Func<T, T, dynamic> compare)
        {
            lock (arrLock)
            {
                base.Sort((a, b) => Math.Sign((double)compare(a, b)));
            }
        }

        /// <summary>
        /// One item picked with JS.rnd; throws if the array is empty.
        /// </summary>
        public T getRandom() => base[JS.rnd.Next(Count)];

        /// <summary>
        /// Removes and returns the last item; throws if the array is empty.
        /// </summary>
        public T pop()
        {
            lock (arrLock)
            {
                T item = base[Count - 1];
                this.RemoveAt(Count - 1);
                return item;
            }
        }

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
