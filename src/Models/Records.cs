using System;
using Models.Collections;

namespace Models;

/// <summary>
/// Запись БОН с датой отчёта
/// </summary>
public class BON_Record
{
    public int ID { get; set; }
    public DateTime Date_report { get; set; }
}

/// <summary>
/// Запись СПР с датой отчёта
/// </summary>
public class SPR_Record
{
    public int ID { get; set; }
    public DateTime Date_report { get; set; }
}

/// <summary>
/// Строка формы: одна операция с одним источником
/// </summary>
public class Form
{
    public int Id { get; set; }
    public Report Report { get; set; } = null!;
    public string OperationCode { get; set; } = "";
    public DateOnly OperationDate { get; set; }
    public string PassportNumber { get; set; } = "";
    public string FactoryNumber { get; set; } = "";
    public int Quantity { get; set; }
}
