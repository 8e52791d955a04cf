using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Client_App.Interfaces.Logger;
using Microsoft.EntityFrameworkCore;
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

    /// <summary>
    /// Id строк формы организации с первой даты по фильтру; null, если их нет или при ошибке
    /// </summary>
    protected async Task<List<int>?> GetFormIdsAsync(
        int repsId, DateOnly firstSnkDate, string formNum, SnkParamsDto snkParams, DBModel db, CancellationTokenSource cts)
    {
        try
        {
            var ids = await db.Forms
                .Where(x => x.Report.RepsId == repsId && x.Report.FormNum == formNum && x.OperationDate >= firstSnkDate
                    && (snkParams.PasNum == null || x.PassportNumber == snkParams.PasNum)
                    && (snkParams.FacNum == null || x.FactoryNumber == snkParams.FacNum))
                .Select(x => x.Id)
                .ToListAsync(cts.Token);
            return ids.Count > 0 ? ids : null;
        }
        catch (Exception ex)
        {
            this.SetLog(ex);
            await cts.CancelAsync();
            return null;
        }
    }

    /// <summary>
    /// Строки с этими Id до последней даты, по дате и Id
    /// </summary>
    protected static Task<List<ShortFormDTO>> GetShortFormsAsync(DateOnly endSnkDate, List<int> formIds, DBModel db) =>
        db.Forms
            .Where(x => formIds.Contains(x.Id) && x.OperationDate <= endSnkDate)
            .OrderBy(x => x.OperationDate).ThenBy(x => x.Id)
            .Select(x => new ShortFormDTO(x.Id, x.OperationCode, x.OperationDate, x.PassportNumber, x.FactoryNumber, x.Quantity))
            .ToListAsync();
}

/// <summary>
/// Параметры СНК: номер паспорта и заводской номер; пустые не фильтруют
/// </summary>
public record SnkParamsDto(string? PasNum, string? FacNum);

/// <summary>
/// Краткая строка формы; её единица — номер паспорта с заводским номером
/// </summary>
public record ShortFormDTO(int Id, string OpCode, DateOnly OpDate, string PasNum, string FacNum, int Quantity)
{
    public (string, string) Unit => (PasNum, FacNum);
}
