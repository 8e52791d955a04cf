using System.Collections.Generic;
using System.Threading.Tasks;
using ClosedXML.Excel;

namespace Client_App.Commands.AsyncCommands.ExcelExport;

/// <summary>
/// Базовый класс команд экспорта в Excel
/// </summary>
public abstract class ExcelBaseAsyncCommand
{
    /// <summary>
    /// Выполнение команды
    /// </summary>
    public abstract Task AsyncExecute(object? parameter);

    /// <summary>
    /// Записывает строки таблицей в новый файл .xlsx
    /// </summary>
    protected static void SaveRows(string path, IEnumerable<object[]> rows)
    {
        using XLWorkbook wb = new();
        wb.AddWorksheet().Cell(1, 1).InsertData(rows);
        wb.SaveAs(path);
    }
}
