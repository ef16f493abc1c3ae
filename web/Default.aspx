<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>RTMDemo</title>
    <style type="text/css">
        html, body, form { height: 100%; margin: 0; overflow: hidden; }
    </style>
    <script type="text/javascript">
        // LoginForm 与 MainFrame 退出时调用
        function CloseWindow() {
            window.open('', '_self');
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <object data="data:application/x-silverlight-2," type="application/x-silverlight-2" width="100%" height="100%">
            <param name="source" value="ClientBin/RTMDemo.Frame.xap" />
            <param name="minRuntimeVersion" value="5.0.61118.0" />
            <param name="enableHtmlAccess" value="true" />
        </object>
    </form>
</body>
</html>
