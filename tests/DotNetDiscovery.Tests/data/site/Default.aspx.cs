public partial class Home : System.Web.UI.Page { }
