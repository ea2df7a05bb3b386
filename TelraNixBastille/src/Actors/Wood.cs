/*
 * Wood material that a headbutt can destroy and that electricity cannot damage. When destroyed, it
 * plays a break sound and adds four debris pieces to the host's room.
 */
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Actors {
    class Wood : Material {
        public Wood() {
            DestroyedWithHeadbutt = true;
        }

        /// <summary>
        /// Every damage type except electricity can harm wood.
        /// </summary>
        public override bool CanDamage(DamageTypes dmg) 
        {
            if (dmg == DamageTypes.Electricity) 
                return false;
            return true;
        }

        public override void OnDestroyed(Actor hostActor) {
			SoundEffects.Woodbreak.Play();
            Color debrisColor = hostActor.DebrisColor;
            // The top animation is set before the first pair, which spawns mirrored at -256 and
            // 256 with -384.
            DebrisAnim = hostActor.DebrisTop;
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, -256, -384, debrisColor));
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, 256, -384, debrisColor));
            // DebrisAnim changes before the second pair so those pieces use the bottom animation,
            // with 128.
            DebrisAnim = hostActor.DebrisBottom;
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, -256, 128, debrisColor));
            hostActor.MyRoom.AddActor(SpawnDebris(hostActor.WorldPosition, 256, 128, debrisColor));
        }
    }
}
