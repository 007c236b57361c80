namespace CV4.Core
{
    /// <summary>
    /// Keys of the appSettings in "Consultorio Virtual 4.exe.config". The key's name, upper case,
    /// is the setting's name; names that share a value are one setting read and written by
    /// different parts of the program.
    /// </summary>
    public enum CvConfigurationKey
    {
        SKIN_NAME,
        CvNombreTema = SKIN_NAME,
        Temas = SKIN_NAME,
        CULTURA,
        CvCulture = CULTURA,
        LanguageShortName = CULTURA,
        C050_Cv4DataLocalizacion = CULTURA,
        CULTURA_DIAGNOSIS,
        MODO_IXNONO,
        CvSplashHablitado,
        C010_CommonMododeTrabajo,
        C011_CommonNombreServidor,
        C012_CommonRutaInstalacion,
        InstallationPath = C012_CommonRutaInstalacion,
        C051_Cv4DataDiccionario,
        Z001_LicensingKey,
        ActivationKey
    }
}
