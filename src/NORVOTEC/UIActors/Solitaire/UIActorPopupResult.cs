/*
 * Actor whose Setup only registers its result-popup data in global storage.
 */
using NORVOTEC.Data.Solitaire;
using UnityEngine;

namespace NORVOTEC.UIActors.Solitaire
{
    public class UIActorPopupResult : Actor
    {
        public DataPopupResult dataPopupResult;

        protected override void Setup()
        {
            this.Add(this.dataPopupResult, StorageType.Global);
        }

    }
}
