// Stand-in for the mobile native dialog plugin: not rebuilt; the game only names the type.
public class MobileNativeDialog
{
}
