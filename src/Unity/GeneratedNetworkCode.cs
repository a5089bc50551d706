/*
 * Serializes OnlineGame.Rules with UnityEngine.Networking: the writer sends cupRows, cups, throws,
 * player1, player2 and bounceThrow in that order, and the reader takes them back in the same
 * order, so any added or moved field must change both methods alike.
 */
namespace Unity
{
    using System.Runtime.InteropServices;
    using UnityEngine;
    using UnityEngine.Networking;
    
    
    [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
    public class GeneratedNetworkCode
    {
        
        public static OnlineGame.Rules _ReadRules_OnlineGame(NetworkReader reader)
        {
            OnlineGame.Rules value = new OnlineGame.Rules();
            // Packed integers take fewer bytes for small values; the int-to-uint casts here and in
            // the writer round-trip any int, negatives included.
            value.cupRows = ((int)(reader.ReadPackedUInt32()));
            value.cups = ((int)(reader.ReadPackedUInt32()));
            value.throws = ((int)(reader.ReadPackedUInt32()));
            value.player1 = reader.ReadString();
            value.player2 = reader.ReadString();
            value.bounceThrow = ((int)(reader.ReadPackedUInt32()));
            return value;
        }
        
        public static void _WriteRules_OnlineGame(NetworkWriter writer, OnlineGame.Rules value)
        {
            writer.WritePackedUInt32(((uint)(value.cupRows)));
            writer.WritePackedUInt32(((uint)(value.cups)));
            writer.WritePackedUInt32(((uint)(value.throws)));
            writer.Write(value.player1);
            writer.Write(value.player2);
            writer.WritePackedUInt32(((uint)(value.bounceThrow)));
        }
    }
}
