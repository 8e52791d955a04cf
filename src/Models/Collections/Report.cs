/*
 * Plain entity stored through DBModel's Reports set and printed field by field by Program.
 */
using System;

namespace Models.Collections;

/// <summary>
/// Отчёт организации
/// </summary>
public class Report
{
    public int Id { get; set; }
    public int RepsId { get; set; }
    public string FormNum { get; set; } = "";
    public DateTime Date_report { get; set; }
}
