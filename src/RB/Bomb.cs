/*
 * Sets off a bomb that explodes its neighbours. The bomb tracks the colliders overlapping its
 * trigger area, and when an explosion reaches it, it detonates once. Every tracked object is
 * exploded. Tiles among them have their quads unflipped and are queued, together with their
 * outside neighbours, for ambient occlusion. The bomb then explodes itself, plays its effect,
 * re-applies AO to the queued tiles and reports a world change. OnTriggerEnter and OnTriggerExit
 * keep ExplodeListener current for Ignition to use. AOTiles is scratch state, filled by
 * SetAOTargetTiles and emptied at the end of Ignition.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RB
{
    public class Bomb : RideableObject
    {
        public BoxCollider ExplodeAreaCollider;

        /// <summary>
        /// Non-trigger colliders currently inside the trigger area, each listed once.
        /// </summary>
        public List<Collider> ExplodeListener = new List<Collider>();

        private bool _ignited;

        /// <summary>
        /// Neighbours of exploded tiles that lie outside the blast area. The list is rebuilt during
        /// each Ignition.
        /// </summary>
        public List<Tile> AOTiles = new List<Tile>(100);

        /// <summary>
        /// A player or a rushing object can break the bomb only if it also carries the CanBreakBomb
        /// component.
        /// </summary>
        public override bool CanBreakBy(RabbitObject target)
        {
            if (target.HasFlag(StateFlag.Player) && target.HasComponent(ComponentState.CanBreakBomb.ToString()))
            {
                return true;
            }

            if (target.HasFlag(StateFlag.Rushing) && target.HasComponent(ComponentState.CanBreakBomb.ToString()))
            {
                return true;
            }

            return false;
        }

        public override void ExplodeSub(Vector3 pos)
        {
            base.ExplodeSub(pos);
            // Any explosion that reaches the bomb detonates it, so bombs set each other off in a
            // chain.
            Ignition(pos);
        }

        void OnTriggerEnter(Collider other)
        {
            // Trigger colliders are not tracked, so only solid colliders count as blast targets.
            if (other.isTrigger) return;

            if (ExplodeListener.Contains(other))
            {
                return;
            }

            ExplodeListener.Add(other);
        }

        void OnTriggerExit(Collider other)
        {
            ExplodeListener.Remove(other);
        }

        /// <summary>
        /// Looks for the RabbitObject on the collider's own object first, then its parents, then
        /// its children. Disabled or inactive colliders return null and are skipped by Ignition.
        /// </summary>
        RabbitObject FindBaseObject(Collider other)
        {
            if (!other.enabled)
            {
                return null;
            }

            if (!other.gameObject.activeInHierarchy)
            {
                return null;
            }

            RabbitObject collidedObject = other.GetComponent<RabbitObject>();
            if (collidedObject == null)
            {
                collidedObject = other.GetComponentInParent<RabbitObject>();
                if (collidedObject == null)
                {
                    collidedObject = other.GetComponentInChildren<RabbitObject>();
                }
            }
            return collidedObject;
        }

        public void Ignition(Vector3 pos)
        {
            // can detonate once
            if (_ignited)
            {
                return;
            }

            // The flag is set before any neighbour explodes. A neighbouring bomb whose blast
            // reaches back into this one therefore stops at the check above instead of recursing.
            _ignited = true;

            // Explodeble Neighbors
            for (var i = 0; i < ExplodeListener.Count; ++i)
            {
                var obj = FindBaseObject(ExplodeListener[i]);
                if (obj == null)
                {
                    continue;
                }

                if (obj.Type == RabbitObjectType.Tile)
                {
                    TileMgr.UnflipQuad((Tile)obj);

                    if (obj.SubType == TileState.White.ToString() && !TileMgr.IsTransAOTile((Tile)obj))
                    {
                        TileMgr.AddAOTargetTile((Tile)obj);
                    }

                    SetAOTargetTiles((Tile)obj);
                }

                // This runs for every listener, tiles or not, over all neighbours gathered so far.
                // Only tiles that TileMgr.IsTransAOTile rejects are queued.
                for (int j = 0; j < AOTiles.Count; ++j)
                {
                    if (!TileMgr.IsTransAOTile(AOTiles[j]))
                    {
                        TileMgr.AddAOTargetTile(AOTiles[j]);
                    }
                }

                obj.Explode(Transform.position);
            }

            // Explode
            Explode(Transform.position);
            // Sleep is reserved here, after the explosion, so the effect and AO work below still
            // run this frame.
            ReserveSleep();

            // Play Effect
            var effect = GetEffect(0, Transform.parent);
            effect.transform.position = this.Transform.position;
            effect.Play();

            // Clear all flipquads

            Dictionary<int, Tile> aoTargetTiles = TileMgr.GetAOTargetTiles();
            var tileEnum = aoTargetTiles.GetEnumerator();
            while (tileEnum.MoveNext())
            {
                TileMgr.UnflipQuad(tileEnum.Current.Value);
            }

            TileMgr.ApplyAO();

            AOTiles.Clear();

            Mediator.WorldIndexChanged();
        }

        /// <summary>
        /// Adds each neighbour of the tile that exists and whose collider is not itself in the
        /// blast area, so that AO on the rim of the blast is recomputed too. A tile that borders
        /// several exploded tiles is added once per exploded tile.
        /// </summary>
        public void SetAOTargetTiles(Tile tile)
        {
            // AOTiles
            List<int> nearTileIndices = TileMgr.GetNearbyTilesIndex(tile);
            for (int i = 0; i < nearTileIndices.Count; ++i)
            {
                Tile neighborTile = TileMgr.GetTile(nearTileIndices[i]);
                if (neighborTile && !ExplodeListener.Contains(neighborTile.Collider))
                {
                    AOTiles.Add(neighborTile);
                }
            }
        }
    }
}
