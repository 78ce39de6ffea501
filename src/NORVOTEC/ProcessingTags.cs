/*
 * Keeps a reference-counted set of integer tags: each Add raises a tag's count and each Remove
 * lowers it, and a tag is present while its count is above zero. The callback passed to Initialize
 * fires only when the set of present tags changes, that is when a tag first appears or is fully
 * removed, and not when a count merely moves. Initialize must run before any Add or Remove that
 * changes the set, because the callback is invoked without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    public class ProcessingTags : IDisposable
    {
        /// <summary>
        /// Maps each tag to its count; entries are removed when they reach zero, so every stored
        /// key has a count of at least one.
        /// </summary>
        private Dictionary<int, int> tags = new Dictionary<int, int>();
        private Action actionChanged;


        public void Initialize(Action actionChanged)
        {
            this.actionChanged = actionChanged;
        }

        /// <summary>
        /// Returns false for an empty filter.
        /// </summary>
        public bool ContainAny(params int[] filter)
        {
            int count = filter.Length;
            for (int i = 0; i < count; i++)
            {
                if (tags.ContainsKey(filter[i])) return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true for an empty filter, since no tag is missing.
        /// </summary>
        public bool ContainAll(params int[] filter)
        {
            int count = filter.Length;
            for (int i = 0; i < count; i++)
            {
                if (!tags.ContainsKey(filter[i])) return false;
            }

            return true;
        }

        public bool Contain(int val)
        {
            return tags.ContainsKey(val);
        }

        public void Remove(params int[] ids)
        {
            bool haveChanged = false;
            
            foreach (int id in ids)
            {
                if (tags.TryGetValue(id, out int value))
                {
                    // Ids that are not present are skipped; a present tag always has a count of at
                    // least 1, so the clamp keeps the result at 0 or above.
                    value = Mathf.Max(0, value - 1);

                    if (value == 0)
                    {
                        tags.Remove(id);
                        haveChanged = true;
                    }
                    else
                    {
                        tags[id] = value;
                    }
                }
            }

            // Fires at most once per call: with tags {3:1, 5:2}, Remove(3, 5) leaves {5:1} and
            // fires the callback once.
            if(!haveChanged) return;
            actionChanged();
        }
        
        public void Remove(int id, bool all = false)
        {
            if (tags.TryGetValue(id, out int value))
            {
                // With all set, the tag is dropped whatever its count, for example {7:4} becomes
                // empty.
                value = all ? 0 : Mathf.Max(0, value - 1);
                if (value == 0)
                {
                    tags.Remove(id);
                    actionChanged();
                }
                else
                {
                    tags[id] = value;
                }
            }
        }

        /// <summary>
        /// Duplicate ids count twice: on an empty set, Add(4, 4) gives tag 4 a count of 2 and fires
        /// the callback once.
        /// </summary>
        public void Add(params int[] ids)
        {
            bool haveChanged = false;

            foreach (int id in ids)
            {
                if (tags.ContainsKey(id))
                {
                    tags[id] += 1;
                }
                else
                {
                    tags.Add(id, 1);
                    haveChanged = true;
                }
            }

            if (!haveChanged) return;
            actionChanged();
        }
        
        public void Add(int id)
        {
            if (tags.ContainsKey(id))
            {
                tags[id] += 1;
            }
            else
            {
                tags.Add(id, 1);
                actionChanged();
            }
        }

        /// <summary>
        /// Drops the callback as well, so Initialize must run again before the object is reused.
        /// </summary>
        public void Dispose()
        {
            tags.Clear();
            
            actionChanged = null;
        }
    }
}
