using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Client_App.Interfaces.Logger;
using Microsoft.EntityFrameworkCore;
using Models;
using Models.Collections;
using Models.DBRealization;
using Spravochniki;

namespace Client_App.DBAPIFactory
{
    /// <summary>
    /// методы которые устанавливают какие реакции должна выполнять очередная сущьность при тех или иных событиях
    /// </summary>
    public static partial class EssenceMethods
    {
        /// <summary>
        /// методы Отчёта, через которые работает программа
        /// </summary>
        public static readonly IEssenceMethods<Report> ReportEssence = new ReportEssenceMethods();

        /// <summary>
        /// РЕАЛИЗУЕТ ожидаемое поведение при работе с Отчётом и получения его из БД
        /// </summary>
        protected class ReportEssenceMethods : IEssenceMethods<Report>
        {
            /// <summary>
            /// асинхронно получить с выбранного кабинета из БД ввиде List все Отчёты которые существуют
            /// </summary>
            /// <param name="t_cabinet"> Кабинет который выбран для этого окна </param>
            public async Task<List<T>> GetAllAsync<T>(object t_cabinet) where T : class
            {
                await using DBModel model = new(t_cabinet);
                List<T> result = new();
                try
                {
                    // OfType<T> drops every report when T is not Report or a base of it, giving an
                    // empty list.
                    result = (await model.Reports.ToListAsync()).OfType<T>().ToList();
                }
                catch(Exception ex)
                {
                    // Errors are logged and an empty list is returned, so callers cannot tell a
                    // failed load from an empty cabinet.
                    this.SetLog(ex);
                }
                return result;
            }

            /// <summary>
            /// получить асинхронно отчёт по его ID
            /// </summary>
            /// <param name="t_cabinet"> Кабинет с которым мы работает сейчас </param>
            /// <param name="id"> Id искомой сущности </param>
            public async Task<T?> GetByIdAsync<T>(object t_cabinet, int id) where T : class
            { 
                try
                {
                    await using DBModel model = new(t_cabinet);
                    Report? obj;
                    // The cabinet type decides which record table holds the date: BON_Records for
                    // SPR_Cabinet, SPR_Records otherwise.
                    if (t_cabinet is SPR_Cabinet) 
                    {
                        var dates = from x in model.BON_Records where x.ID == id select x.Date_report;
                        // Count() and First() each send a separate query; if the record is
                        // missing, a new report dated now is returned instead of null.
                        if (dates.Count() > 0)
                        {
                            var query = from x in model.Reports where x.Date_report == dates.First() select x;
                            obj = await query.FirstOrDefaultAsync();
                            // A date with no stored report yields an empty Report with no date
                            // set, not null.
                            if (obj == null)
                                obj = new();
                            // The as cast yields null when T is not compatible with Report.
                            return obj as T;
                        }
                        else
                        {
                            obj = new Report();
                            // DateTime.Now keeps the time of day, so this report will not match a
                            // later lookup by today's date.
                            obj.Date_report = DateTime.Now;
                            return obj as T;
                        }   
                    }
                    else
                    {
                        var dates = from x in model.SPR_Records where x.ID == id select x.Date_report;
                        if (dates.Count() > 0)
                        {
                            var query = from x in model.Reports where x.Date_report == dates.First() select x;
                            obj = await query.FirstOrDefaultAsync();
                            if (obj == null)
                                obj = new Report();
                            return obj as T;
                        }
                        else
                        {
                            obj = new Report();
                            obj.Date_report = DateTime.Now;
                            return obj as T;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.SetLog(ex);
                    // The context opened above is out of scope here, so the fallback opens its
                    // own; it queries today's date rather than the record's.
                    await using(DBModel model = new(t_cabinet))
                    {
                        var reports = from x in model.Reports where x.Date_report == DateTime.Today.Date select x;
                        if (reports.Count() > 0)
                        {
                            Report? obj = await reports.FirstOrDefaultAsync();

                            return obj as T;
                        }
                        else
                        {
                            // Unlike the try branch, this fallback truncates to midnight, so it
                            // matches the Date_report == DateTime.Today filter above.
                            return new Report() { Date_report = DateTime.Now.Date } as T;
                        }
                    }
                }
            }
        }
    }
}
