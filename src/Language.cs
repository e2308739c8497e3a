/// <summary>
/// Device languages, in the order NativeBridge lists them.
/// </summary>
public enum Language { English_US, English_UK, Portuguese_BR, Dutch_NL, French_FR, German_DE, Italian_IT, Spanish_ES, SpanishLatinAmerican_ESLA, Norwegian_no, Polish_pl, Swedish_sv, Russian_ru }
