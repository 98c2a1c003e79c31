/*
 * Caches one value per key, built on first request by the creator function. Get reads the
 * dictionary without locking and calls AddValue on a miss. AddValue writes under the lock by
 * copying the dictionary and swapping the reference, so a reader never sees a dictionary that is
 * being changed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Newtonsoft.Json.Utilities
{
	internal class ThreadSafeStore<TKey, TValue>
	{
		private readonly object _lock = new object();

		private Dictionary<TKey, TValue> _store;

		private readonly Func<TKey, TValue> _creator;

		public ThreadSafeStore(Func<TKey, TValue> creator)
		{
			if (creator == null)
			{
				throw new ArgumentNullException("creator");
			}
			_creator = creator;
		}

		public TValue Get(TKey key)
		{
			if (_store == null)
			{
				return AddValue(key);
			}
			TValue value;
			if (!_store.TryGetValue(key, out value))
			{
				return AddValue(key);
			}
			return value;
		}

		private TValue AddValue(TKey key)
		{
			// The creator runs outside the lock, so two threads can build a value for the same
			// key; the first one stored wins and is returned to both.
			TValue val = _creator(key);
			lock (_lock)
			{
				if (_store == null)
				{
					_store = new Dictionary<TKey, TValue>();
					_store[key] = val;
				}
				else
				{
					TValue storedValue;
					if (_store.TryGetValue(key, out storedValue))
					{
						return storedValue;
					}
					Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
					newStore[key] = val;
					_store = newStore;
				}
				return val;
			}
		}
	}
}
