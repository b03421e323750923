/*
 * Serializable record of one summon outcome: result code, obtained character, support character,
 * equipment or cheat item, and money and soul counts.
 */
using System;


namespace Network.Api.DataModel
{
    [Serializable()]
    public class SummonsResult
    {
        public int summons_result;
        public MainCharacter main_character;
        public SupportCharacter support_character;
        public Equipment equipment;
        public CheatItem cheat_item;
        public int money;
        public int soul;
    }
}
