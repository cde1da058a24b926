using Avalonia.Data.Converters;
using ReactiveUI;
using System;
using System.Globalization;

namespace Teachers.Converters;

/// <summary>
/// конвертер для работы с DatePicker. 
/// В БД дата храниться в типе SmallDateTime, который не подходит для работы c DatePicker, 
/// поэтому с помощью него происходит корректирование данных
/// </summary>
class DateConverter : IValueConverter
{
    /// <summary>
    /// Конвертер Ë→П
    /// </summary>
    /// <param name="value">Ожидаемый тип - DateTime?</param>
    /// <param name="targetType">Несущественный</param>
    /// <param name="parameter">Несущественный</param>
    /// <param name="culture">Несущественный</param>
    /// <returns>DateTimeOffset?</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any non-DateTime value, including null, gives null for the picker.
        if (value is DateTime dateTime)
        {
            // Uses the local offset for unspecified or local kinds, so the picker shows the same
            // calendar day.
            return new DateTimeOffset(dateTime);
        }
        return null;
    }
    /// <summary>
    /// Конвертер П→Ё
    /// </summary>
    /// <param name="value">Ожидаемый тип - DateTimeOffset?</param>
    /// <param name="targetType">Несущественный</param>
    /// <param name="parameter">Несущественный</param>
    /// <param name="culture">Несущественный</param>
    /// <returns>DateTime?</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is DateTimeOffset dateTimeOffset)
        {
            // Drops time and offset, keeping only the calendar date for smalldatetime storage.
            return dateTimeOffset.Date;
        }
        return null;
    }
}
