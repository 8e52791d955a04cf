namespace Spravochniki;

/// <summary>
/// Кабинет и файл его БД SQLite
/// </summary>
public class Cabinet
{
    public string Path { get; set; } = "";
}

/// <summary>
/// Справочный кабинет
/// </summary>
public class SPR_Cabinet : Cabinet { }
