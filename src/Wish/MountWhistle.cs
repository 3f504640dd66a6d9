/*
 * Using the whistle dismounts a mounted player; otherwise it sets this whistle's mount first, so
 * SummonMount brings that mount.
 */
using UnityEngine;
using ZeroFormatter;

using QFSW.QC;

namespace Wish
{
    public class MountWhistle : UseItem
    {
        public PlayerMount mount;

        public override void UseDown1()
        {
            if(player.Mounted)
            {
                player.UnMount();
            }
            else
            {
                player.ChangeMount(mount);
                player.SummonMount();
            }
        }
    }
}
