/*
 * Holds one culture code string, empty until assigned.
 */
using System;

namespace CommonTypes
{
    public class LocalizationLanguage
    {
        public String CultureCode = String.Empty;
    }
}
