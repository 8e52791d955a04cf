using System;

namespace Client_App.Interfaces.Logger;

/// <summary>
/// Журнал ошибок
/// </summary>
public static class LoggerExtensions
{
    /// <summary>
    /// Пишет ошибку в стандартный поток ошибок
    /// </summary>
    public static void SetLog(this object sender, Exception ex) => Console.Error.WriteLine($"{sender.GetType().Name}: {ex}");
}
