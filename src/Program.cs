/*
 * Runs one job, named by args[1] after any --spr, against a cabinet's SQLite file; an unknown job
 * name matches no case and prints nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Client_App.Commands.AsyncCommands.ExcelExport.Snk;
using Client_App.DBAPIFactory;
using Client_App.ViewModels;
using Models.Collections;
using Spravochniki;

namespace Client_App;

/// <summary>
/// Запуск заданий программы, их команды в README
/// </summary>
public static class Program
{
    public static async Task Main(string[] args)
    {
        // A leading --spr picks SPR_Cabinet and is sliced off, so "--spr a.db reports" and "a.db
        // reports" both leave the path in args[0] and the job in args[1].
        var spr = args[0] == "--spr";
        if (spr) args = args[1..];
        Cabinet cabinet = spr ? new SPR_Cabinet { Path = args[0] } : new Cabinet { Path = args[0] };
        switch (args[1])
        {
            case "reports":
                (await EssenceMethods.ReportEssence.GetAllAsync<Report>(cabinet)).ForEach(Print);
                break;
            case "report":
                Print((await EssenceMethods.ReportEssence.GetByIdAsync<Report>(cabinet, int.Parse(args[2])))!);
                break;
            case "check-inventories":
                DateOnly date(string s) => DateOnly.ParseExact(s, "dd.MM.yyyy", CultureInfo.InvariantCulture);
                // Takes RepsId from args[2], dd.MM.yyyy dates from args[3] and args[4] and the
                // output file from args[5]; args[6] and args[7] may be absent and then pass null.
                await new ExcelExportCheckInventoriesAsyncCommand().AsyncExecute(new CheckInventoriesViewModel(cabinet, int.Parse(args[2]),
                    new(args.ElementAtOrDefault(6), args.ElementAtOrDefault(7)), date(args[3]), date(args[4]), args[5]));
                break;
        }
    }

    /// <summary>
    /// Dates print in 24-hour yyyy-MM-dd HH:mm:ss form.
    /// </summary>
    private static void Print(Report r) => Console.WriteLine($"{r.Id} {r.RepsId} {r.FormNum} {r.Date_report:yyyy-MM-dd HH:mm:ss}");
}
