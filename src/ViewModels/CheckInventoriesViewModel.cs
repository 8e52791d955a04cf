using System;
using Client_App.Commands.AsyncCommands.ExcelExport.Snk;
using Spravochniki;

namespace Client_App.ViewModels;

/// <summary>
/// Выбор пользователя для проверки инвентаризаций
/// </summary>
public record CheckInventoriesViewModel(Cabinet Cabinet, int RepsId, SnkParamsDto SnkParams, DateOnly FirstSnkDate, DateOnly EndSnkDate, string FilePath);
