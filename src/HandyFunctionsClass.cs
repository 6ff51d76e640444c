namespace WindowsApplication1
{
    /// <summary>Lookups of the game's data by id.</summary>
    public class HandyFunctionsClass
    {
        public GameClass game;

        public HandyFunctionsClass(GameClass tgame)
        {
            game = tgame;
        }

        /// <summary>The slot of the string list with that ID, -1 when none.</summary>
        public int GetStringListByID(int id)
        {
            for (int index = 0; index <= game.Data.StringListObj.GetUpperBound(0); index++)
            {
                if (game.Data.StringListObj[index].ID == id)
                    return index;
            }
            return -1;
        }

        /// <summary>The slot of the regime with that id, -1 when none.</summary>
        public int GetRegimeByID(int id)
        {
            for (int index = 0; index <= game.Data.RegimeObj.GetUpperBound(0); index++)
            {
                if (game.Data.RegimeObj[index].id == id)
                    return index;
            }
            return -1;
        }

        /// <summary>The slot of the historical unit with that ID, -1 when none.</summary>
        public int GetHistoricalUnitByID(int id)
        {
            for (int index = 0; index <= game.Data.HistoricalUnitObj.GetUpperBound(0); index++)
            {
                if (game.Data.HistoricalUnitObj[index].ID == id)
                    return index;
            }
            return -1;
        }

        public bool useNewGfxPortrait()
        {
            return game.NewGfxPortrait;
        }
    }
}
