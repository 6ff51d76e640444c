namespace WindowsApplication1
{
    public partial class EventRelatedClass
    {
        public GameClass game;
        /// <summary>The zone log, one row an entry: zone, text, type, second type ("" when none), and the two numbers.</summary>
        public StringListClass ZoneLog = new StringListClass();

        public EventRelatedClass(GameClass tgame)
        {
            game = tgame;
        }

        /// <summary>
        /// The ID of the string list that the library named lib holds under its own id, -1 when it
        /// holds none. Every caller passes 0 for the two options.
        /// </summary>
        public int CheckStringlistID(string lib, int id, int option1, int option2)
        {
            for (int index = 0; index <= game.Data.StringListObj.GetUpperBound(0); index++)
            {
                if (game.Data.StringListObj[index].Library == lib & game.Data.StringListObj[index].LibId == id)
                    return game.Data.StringListObj[index].ID;
            }
            return -1;
        }

        public void Helper_ZoneLog(int zoneId, string text, LogType logType, LogType logType2, int value1, int value2)
        {
            ZoneLog.AddRow(zoneId.ToString(), text, logType.ToString(), logType2.ToString(), value1.ToString(), value2.ToString());
        }

        public void Helper_ZoneLog(int zoneId, string text, LogType logType, int value1, int value2)
        {
            ZoneLog.AddRow(zoneId.ToString(), text, logType.ToString(), "", value1.ToString(), value2.ToString());
        }

        /// <summary>The value less value x modifier, rounded: modifier 0.3 on 10 gives 7.</summary>
        public int Helper_DiminishValueByModifier(int value, float modifier)
        {
            return (int)System.Math.Round(value - value * modifier);
        }
    }
}
