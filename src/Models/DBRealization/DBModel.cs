using Microsoft.EntityFrameworkCore;
using Models.Collections;
using Spravochniki;

namespace Models.DBRealization;

/// <summary>
/// БД кабинета в его файле SQLite; схема создаётся в новом файле
/// </summary>
public class DBModel : DbContext
{
    public DBModel(object t_cabinet)
        : base(new DbContextOptionsBuilder().UseSqlite($"Data Source={((Cabinet)t_cabinet).Path}").Options) => Database.EnsureCreated();

    public DbSet<Report> Reports => Set<Report>();
    public DbSet<BON_Record> BON_Records => Set<BON_Record>();
    public DbSet<SPR_Record> SPR_Records => Set<SPR_Record>();
    public DbSet<Form> Forms => Set<Form>();
}
