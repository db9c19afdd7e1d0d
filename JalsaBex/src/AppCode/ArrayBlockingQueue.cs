/*
 * Extends List<T> with lowercase, queue-style methods. Bytes are added at the end and taken from
 * the front, so they come out first in, first out. The capacity given to the constructor stands in
 * as the size limit.
 */
using System.Collections.Generic;

namespace JalsaBex.AppCode
{
    public class ArrayBlockingQueue<T> : List<T>
    {
        public ArrayBlockingQueue(int size)
        {
            // semi implement a Java Queue...
            Capacity = size;
        }

        public void add(T t)
        {
            Add(t);
        }

        public void clear()
        {
            Clear();
        }

        public bool equals(ArrayBlockingQueue<T> compare)
        {
            return (this == compare);
        }

        public bool isEmpty()
        {
            return Count == 0;
        }

        /// <summary>
        /// Removes and returns the front element. On an empty list the indexer throws
        /// ArgumentOutOfRangeException, so callers check the size first.
        /// </summary>
        public T poll()
        {
            var r = this[0];
            RemoveAt(0);
            return r;
        }

        public int remainingCapacity()
        {
            return Capacity - Count;
        }

        public int size()
        {
            return Count;
        }


    }
}
