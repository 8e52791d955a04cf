/*
 * Checks form 1.1 operations against the organization's inventories and exports every
 * inconsistency found to Excel. Operations are grouped by date, in the order returned. On a day
 * with inventory entries (code 10), the held quantities are replaced by what that inventory lists,
 * and the day's other operations then adjust them. The dictionaries held, last and listedBefore
 * carry this state from day to day, and the error rows are saved once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Client_App.ViewModels;
using Models.DBRealization;

namespace Client_App.Commands.AsyncCommands.ExcelExport.Snk;

public partial class ExcelExportCheckInventoriesAsyncCommand : ExcelExportSnkBaseAsyncCommand
{
    /// <summary>
    /// Проверяет инвентаризации организации по форме 1.1 и выгружает найденные ошибки в Excel.
    /// Коды: 10 инвентаризация, 1x постановка на учёт, 2x получение, 3x передача, 4x снятие с учёта.
    /// </summary>
    public override async Task AsyncExecute(object? parameter)
    {
        var vm = (CheckInventoriesViewModel)parameter!;
        await using DBModel db = new(vm.Cabinet);
        var forms = await GetShortFormDtosAsync(vm.RepsId, "1.1", vm.SnkParams, vm.FirstSnkDate, vm.EndSnkDate, db, new());
        // With no operations, only a console message is printed and no file is written.
        if (forms is null)
        {
            Console.WriteLine("Нет операций для проверки");
            return;
        }
        // held maps each unit key to its current quantity; a missing key counts as zero. last
        // keeps each unit's latest operation.
        Dictionary<(string, string), int> held = new();
        Dictionary<(string, string), ShortFormDTO> last = new(), listedBefore = new();
        List<object[]> rows = new();
        void Error(InventoryErrorTypeEnum type, ShortFormDTO f) =>
            rows.Add([type.ToString(), f.OpDate.ToString("dd.MM.yyyy"), f.OpCode, f.PasNum, f.FacNum, f.Quantity]);
        foreach (var day in forms.GroupBy(x => x.OpDate))
        {
            var inventory = day.Where(x => x.OpCode == "10").ToList();
            if (inventory.Count > 0)
            {
                Dictionary<(string, string), ShortFormDTO> listed = new();
                // A unit listed twice in one inventory is reported, and the first entry is kept. A
                // listed unit with zero held whose last operation was a transfer (3x) is reported
                // too.
                foreach (var f in inventory)
                {
                    if (!listed.TryAdd(f.Unit, f))
                        Error(InventoryErrorTypeEnum.InventoryDuplicate, f);
                    else if (held.GetValueOrDefault(f.Unit) == 0 && last.GetValueOrDefault(f.Unit)?.OpCode[0] == '3')
                        Error(InventoryErrorTypeEnum.GivenUnitIsInventoried, f);
                }
                // Units still held but absent from this inventory were either in the previous
                // inventory or arrived since. The error row is built from the unit's last
                // operation.
                foreach (var (unit, quantity) in held)
                {
                    if (quantity > 0 && !listed.ContainsKey(unit))
                        Error(listedBefore.ContainsKey(unit)
                            ? InventoryErrorTypeEnum.MissingFromInventoryUnit
                            : InventoryErrorTypeEnum.RegisteredAndNotInventoriedUnit, last[unit]);
                }
                // Units left out of the inventory fall to zero here.
                held = listed.ToDictionary(x => x.Key, x => x.Value.Quantity);
                listedBefore = listed;
                foreach (var f in inventory) last[f.Unit] = f;
            }
            // Inventory entries are handled before the same day's other operations.
            foreach (var f in day.Where(x => x.OpCode != "10"))
            {
                var quantity = held.GetValueOrDefault(f.Unit);
                switch (f.OpCode[0])
                {
                    // Example: held 0, receipt of 5 gives held 5; a later 1x operation on it is
                    // reported as re-registration.
                    case '1' or '2':
                        if (quantity > 0)
                            Error(f.OpCode[0] == '1' ? InventoryErrorTypeEnum.ReRegistration : InventoryErrorTypeEnum.InventoriedUnitReceived, f);
                        held[f.Unit] = quantity + f.Quantity;
                        break;
                    case '3' or '4':
                        if (quantity == 0)
                            Error(f.OpCode[0] == '3' ? InventoryErrorTypeEnum.UnInventoriedUnitGivenAway : InventoryErrorTypeEnum.ReDeRegistration, f);
                        else if (f.Quantity > quantity)
                            Error(InventoryErrorTypeEnum.QuantityGivenExceedsAvailable, f);
                        // Example: held 3, transfer of 5 is reported as an excess and held is
                        // clamped to 0, not −2.
                        held[f.Unit] = Math.Max(0, quantity - f.Quantity);
                        break;
                    // Other codes leave the quantity unchanged.
                    default:
                        if (quantity == 0)
                            Error(InventoryErrorTypeEnum.ZeroOperationWithUnInventoriedUnit, f);
                        break;
                }
                last[f.Unit] = f;
            }
        }
        SaveRows(vm.FilePath, rows);
    }

    /// <summary>
    /// The member name is written as the error text in a row's first column.
    /// </summary>
    private enum InventoryErrorTypeEnum
    {
        InventoryDuplicate,
        RegisteredAndNotInventoriedUnit,
        MissingFromInventoryUnit,
        GivenUnitIsInventoried,
        UnInventoriedUnitGivenAway,
        ReDeRegistration,
        InventoriedUnitReceived,
        ReRegistration,
        ZeroOperationWithUnInventoriedUnit,
        QuantityGivenExceedsAvailable,
    }
}
