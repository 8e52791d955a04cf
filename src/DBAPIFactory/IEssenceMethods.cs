using System.Collections.Generic;
using System.Threading.Tasks;

namespace Client_App.DBAPIFactory;

/// <summary>
/// Получение сущностей из БД кабинета
/// </summary>
public interface IEssenceMethods<TEssence>
{
    Task<List<T>> GetAllAsync<T>(object t_cabinet) where T : class;

    Task<T?> GetByIdAsync<T>(object t_cabinet, int id) where T : class;
}
