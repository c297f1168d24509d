namespace RenneRen
{
    public class ProviderX : XamModel
    {
        public long ProvNum;
        public string FName;
        public string LName;
    }
}
