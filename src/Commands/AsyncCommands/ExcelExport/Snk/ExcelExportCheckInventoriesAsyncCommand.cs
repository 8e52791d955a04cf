using Client_App.ViewModels;
using Client_App.Extensions;

namespace Client_App.Commands.AsyncCommands.ExcelExport.Snk;

public partial class ExcelExportCheckInventoriesAsyncCommand : ExcelExportSnkBaseAsyncCommand
{
    /// <summary>
    /// Kinds of inventory-check finding this command reports; each member labels one category of
    /// error in the exported spreadsheet.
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
        /// <summary>
        /// A quantity handed over exceeds what the unit holds.
        /// </summary>
        QuantityGivenExceedsAvailable,
    }
}
