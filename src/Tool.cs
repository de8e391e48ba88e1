/// <summary>
/// Opens the game's shared database from main.sql once, on first use.
/// </summary>
public class Tool
{
    // ゲームデータ
    public static SqliteDatabase mainDB = new SqliteDatabase("main.sql");
}
