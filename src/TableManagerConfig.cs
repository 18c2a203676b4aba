/// <summary>
/// Tells the table loader where each Tables value lives and how to parse it. GetPath gives the
/// resource path, LoadConfig builds a SceneTable or LevelTable from one config string, and
/// GetAllTable lists exactly those two. Other values yield an empty path and null.
/// </summary>
public class TableManagerConfig : ITableManagerConfig<Tables>
    {

        public string GetPath(Tables table)
        {
            switch (table)
            {
                case Tables.Scene:
                    return "TableFile/ScenesFile";
                case Tables.Level:
                    return "TableFile/LevelFile";
                default:
                    return "";
            }

        }

        public Tables[] GetAllTable()
        {
            return new Tables[] { Tables.Scene,Tables.Level };
        }

        public ATableBase LoadConfig(Tables table, string config)
        {
            switch (table)
            {
                case Tables.Scene:
                    return new SceneTable(config);
                case Tables.Level:
                    return new LevelTable(config);
                default:
                    return null;
            }
        }
    }
