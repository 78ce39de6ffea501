/*
 * Serializable tile data holding game and current codes, grid position and icon transforms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace NORVOTEC.Data.GameField
{
    [Serializable]
    public class DataGameTile : IData
    {
        public Int32 gameCode;
        public Transform icon;
        public Int32 currentCode;
        public List<Transform> iconList;
        public Vector2Int pos;

        public void Setup(NORVOTEC.Actor actor)
        {
            // Transform.Find looks only at children by name or slash path, so icon stays null
            // without an icon child; Dispose clears it again.
            icon = actor.selfTransform.Find("icon");
        }

        public void Dispose()
        {
            icon = null;
        }
    }
}
