namespace Configuration.Generator.Extensions
{
    // Imported by IntegerUpDownControl; it holds no type.
}
