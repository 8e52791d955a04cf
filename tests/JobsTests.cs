/*
 * Seeds a temporary SQLite cabinet through DBModel and disposes the context, then checks the
 * report lookups and the inventory-check Excel export against that same file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Client_App.Commands.AsyncCommands.ExcelExport.Snk;
using Client_App.DBAPIFactory;
using Client_App.ViewModels;
using ClosedXML.Excel;
using Models.Collections;
using Models.DBRealization;
using Spravochniki;
using Xunit;

namespace Client_App.Tests;

public class JobsTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from its own fresh temporary file.
    /// </summary>
    private readonly Cabinet _cabinet = new() { Path = Path.GetTempFileName() };

    [Fact]
    public async Task ReportsAreListedAndFoundByRecordId()
    {
        DateTime january = new(2024, 1, 1), february = new(2024, 2, 1);
        using (DBModel db = new(_cabinet))
        {
            db.Reports.AddRange(new Report { Date_report = january }, new Report { Date_report = february });
            // Both records use ID 5: the plain cabinet is expected to give the SPR_Record's
            // January date, and an SPR_Cabinet on the same file the BON_Record's February date.
            db.BON_Records.Add(new() { ID = 5, Date_report = february });
            db.SPR_Records.Add(new() { ID = 5, Date_report = january });
            db.SaveChanges();
        }
        var methods = EssenceMethods.ReportEssence;
        Assert.Equal(2, (await methods.GetAllAsync<Report>(_cabinet)).Count);
        Assert.Equal(january, (await methods.GetByIdAsync<Report>(_cabinet, 5))!.Date_report);
        Assert.Equal(february, (await methods.GetByIdAsync<Report>(new SPR_Cabinet { Path = _cabinet.Path }, 5))!.Date_report);
        // Id 9 has no record, yet a non-null Report is still expected, with Id 0 and a date on
        // today.
        var unknown = (await methods.GetByIdAsync<Report>(_cabinet, 9))!;
        Assert.Equal((0, DateTime.Today), (unknown.Id, unknown.Date_report.Date));
    }

    [Fact]
    public async Task CheckInventoriesExportsEachErrorOnce()
    {
        using (DBModel db = new(_cabinet))
        {
            Report report = new() { RepsId = 7, FormNum = "1.1" };
            // Each entry reads day of March, operation code, passport number and quantity; the
            // factory number is always 1.
            foreach (var row in ("1 11 A 1,1 11 A 1,1 21 B 1,1 21 B 1,1 31 C 1,1 41 D 1,1 51 E 1,1 11 F 1,1 31 F 5,1 11 G 1,1 11 H 1,"
                + "2 10 A 2,2 10 A 2,2 10 B 2,2 10 F 1,2 10 H 1,3 10 A 2,3 10 B 2,3 10 F 1").Split(',').Select(x => x.Split(' ')))
                db.Forms.Add(new() { Report = report, OperationDate = new(2024, 3, int.Parse(row[0])), OperationCode = row[1],
                    PassportNumber = row[2], FactoryNumber = "1", Quantity = int.Parse(row[3]) });
            db.SaveChanges();
        }
        var file = _cabinet.Path + ".xlsx";
        // RepsId 8 matches no report, so no file is expected to be written.
        CheckInventoriesViewModel vm = new(_cabinet, 8, new(null, null), new(2024, 1, 1), new(2024, 12, 31), file);
        await new ExcelExportCheckInventoriesAsyncCommand().AsyncExecute(vm);
        Assert.False(File.Exists(file));

        await new ExcelExportCheckInventoriesAsyncCommand().AsyncExecute(vm with { RepsId = 7 });
        using XLWorkbook workbook = new(file);
        // Expects exactly these rows in this order, with columns 1, 3 and 4 holding error name,
        // code and passport; repeats such as the two day-1 "11 A" rows or the three "10 A" rows
        // each yield one line.
        Assert.Equal("ReRegistration 11 A,InventoriedUnitReceived 21 B,UnInventoriedUnitGivenAway 31 C,ReDeRegistration 41 D,"
            + "ZeroOperationWithUnInventoriedUnit 51 E,QuantityGivenExceedsAvailable 31 F,InventoryDuplicate 10 A,"
            + "GivenUnitIsInventoried 10 F,RegisteredAndNotInventoriedUnit 11 G,MissingFromInventoryUnit 10 H",
            string.Join(",", workbook.Worksheet(1).RowsUsed().Select(r => $"{r.Cell(1).GetString()} {r.Cell(3).GetString()} {r.Cell(4).GetString()}")));
    }
}
