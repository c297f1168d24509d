/*
 * A serializable model that carries only an operatory's name, as an auto property.
 */
namespace RenneRen
{
    public class OperatoryX : XamModel
    {
        public string OpName { get; set; }
    }
}
