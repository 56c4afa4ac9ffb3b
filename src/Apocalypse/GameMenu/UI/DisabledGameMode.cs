/*
 * Pairs a game mode with the reason it cannot be played. Info turns a ReasonType and a single
 * parameter into the text shown to the player.
 */
using System;

namespace Apocalypse.GameMenu.UI
{
    public class DisabledGameMode
    {
        public LegacyGameMode GameMode;
        public Info Reason;

        public enum ReasonType
        {
            NumberOfPvp1X1Required,
            NumberOfPvBotsRequired
        }

        public class Info
        {
            readonly ReasonType _reason;
            readonly object _param1;

            public Info(ReasonType reason, object param1)
            {
                _reason = reason;
                _param1 = param1;
            }

            /// <summary>
            /// The parameter is formatted with string.Format, so its ToString is used. For example,
            /// NumberOfPvp1X1Required with 5 puts "5 battles 1x1" on the second line. An undefined
            /// enum value throws ArgumentOutOfRangeException.
            /// </summary>
            public string GetText()
            {
                switch (_reason)
                {
                    case ReasonType.NumberOfPvp1X1Required:
                        return string.Format("avaialable after\n{0} battles 1x1", _param1);
                    case ReasonType.NumberOfPvBotsRequired:
                        return string.Format("avaialable after\n{0} battles in practice", _param1);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
