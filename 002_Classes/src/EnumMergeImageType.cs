/// <summary>
/// Łączenie dwóch obrazów i określenie gdzie znajduje się referencyjny 
/// </summary>
public enum EnumMergeImageType
{
    /// <summary>
    /// Obraz główny po prawej stronie
    /// </summary>
    MergeImage_Right=1,
    /// <summary>
    /// Obraz główny po lewej stronie
    /// </summary>
    MergeImage_Left=2
}
