/// <summary>
/// The hash that the Copy Hash menu asks PromptDialog to compute.
/// </summary>
internal enum HashAlgorithm
{
    MD5,
    SHA1,
    SHA256,
    SHA384,
    SHA512
}
