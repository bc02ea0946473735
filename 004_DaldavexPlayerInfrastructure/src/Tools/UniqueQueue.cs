/*
 * Queue that accepts an entity only if no pending entity has the same key, tracking pending keys
 * in a set. Only the list Enqueue adds keys and only the counted Dequeue removes them.
 */
namespace Daldavex.Player.Infrastructure.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
public class UniqueQueue<TKey, TEntity> : Queue<TEntity>
{
    private readonly Func<TEntity, TKey>? _getIdFunction;
    private readonly HashSet<TKey> _uniqueIds;

    public UniqueQueue(Func<TEntity, TKey> getIdFunction)
    {
        _getIdFunction = getIdFunction;
        _uniqueIds = new HashSet<TKey>();
    }

    public void Enqueue(List<TEntity> items)
    {
        foreach (var item in items)
        {
            if (item == null) continue;
            var key = _getIdFunction!(item);
            // Add returns false for a key already pending, so duplicates are dropped.
            if (_uniqueIds.Add(key))
            {
                Enqueue(item);
            }
        }
    }

    /// <summary>
    /// Zero or negative count gives an empty list; the loop stops early if the queue empties, and
    /// each removed key can be enqueued again.
    /// </summary>
    public IEnumerable<TEntity> Dequeue(int count)
    {
        List<TEntity> result = new List<TEntity>();
        if (!this.Any()) return result;
        for (int i = 0; i < count; i++)
        {
            if (!TryDequeue(out TEntity item))
            {
                break;
            }
            _uniqueIds.Remove(_getIdFunction!(item));
            result.Add(item);
        }
        return result; 
    }
}
