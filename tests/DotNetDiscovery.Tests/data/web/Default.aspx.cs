public partial class Home { }
