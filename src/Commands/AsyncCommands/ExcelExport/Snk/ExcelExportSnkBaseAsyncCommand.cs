using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Client_App.Interfaces.Logger;
using Models.DBRealization;

namespace Client_App.Commands.AsyncCommands.ExcelExport.Snk;

/// <summary>
/// Базовый класс для экспорта Excel с использованием SNK-параметров.
/// </summary>
public abstract partial class ExcelExportSnkBaseAsyncCommand : ExcelBaseAsyncCommand
{
    /// <summary>
    /// Получает список <see cref="ShortFormDTO"/> по DataTypeId и DateOnly
    /// </summary>
    /// <param name="repsId">DataTypeId из таблице <see cref="RepDataType"/></param>
    /// <param name="firstSnkDate">Первая дата</param>
    /// <param name="formNum">Номер формы</param>
    protected async Task<List<ShortFormDTO>?> GetShortFormDtosAsync(
        int repsId, string formNum, SnkParamsDto snkParams, DateOnly firstSnkDate, DateOnly endSnkDate, DBModel db, CancellationTokenSource cts)
    {
        Debug.WriteLine($"{repsId}, {formNum}");

        // Form IDs are selected by the filter parameters as of the start date only, while the
        // short records below are loaded up to the end date.
        List<int>? formIds = await GetFormIdsAsync(repsId, firstSnkDate, formNum, snkParams, db, cts);

        // A null ID list is passed on to the caller as null, and no short records are loaded.
        if (formIds is null) return null;

        Debug.WriteLine(formIds.First());
        return await GetShortFormsAsync(endSnkDate, formIds, db);
    }
}
