// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a button in a scroll list.
public class UIListButton : UIButton
{
}
