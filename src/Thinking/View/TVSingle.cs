/*
 * Keeps the last ViewInfo passed to Show, which always returns an empty string.
 */
namespace  Supervision.Search.Thinking.View

{

public class TVSingle

{

ViewInfo _viewInfo;

public ViewInfo ViewInfo

{

set { _viewInfo = value; }

get { return _viewInfo; }

}



public string Show(ViewInfo viewInfo) {

ViewInfo = viewInfo;



return "";

}



}



}
