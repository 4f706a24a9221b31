/*
 * Groups savable values by key so that one call saves or loads them all through PlayerPrefs, each
 * under Prefix plus its key, such as "p1_" and "coins" giving "p1_coins".
 */
using System.Collections.Generic;
using UnityEngine;



namespace ProtectedSystem
{
    public interface IProtectedPrefs
    {
        void Load(string key);
        void Save(string key);
    }

    public class ProtectedPrefs : Dictionary<string,IProtectedPrefs>
    {
        public string Prefix;
        public void Save() {
            foreach(var p in this){
                p.Value.Save(Prefix + p.Key);
            }
        }

        public void Load() {
            foreach(var p in this){
                p.Value.Load(Prefix + p.Key);
            }
        }
    }
}
