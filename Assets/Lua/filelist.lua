-- The client's second start script: connects to the game server and logs what it answers,
-- then shows a first screen and a box in the world; what the player does there is logged.
function dispatch_msg(msg)
  TDDebug.Log('filelist: the server answered ' .. tostring(msg.text))
end

function on_link()
  TDDebug.Log('filelist: the link was tapped')
end

function show_first_screen()
  GameMain.OnUpdate = function() end
  GameMain.KeyCallBack = function(key) TDDebug.Log('filelist: key ' .. key) end
  GameMain.appfocus_callback = function(focus) TDDebug.Log('filelist: focus ' .. tostring(focus)) end
  GameMain.OnRayCast = function(w) TDDebug.Log('filelist: tapped ' .. w:GetName()) end
  CameraWraper.LoadCamera()
  CameraWraper.InitPos(0, 20, -20)
  CameraWraper.InitRoat(45, 0, 0)
  CameraWraper.Initclamp(20, 20)
  CameraWraper.SoftBorder(4)
  CameraWraper.GetCameraObject():SetPos(0, 20, -20)
  ActorWraper.Create('box')
  NGUIWraper.Load('hello', function(w)
    local button = w:Find('Button')
    button:RegOnClick(function() TDDebug.Log('filelist: the button was clicked') end)
    button:RegOnScroll(function(_, delta) TDDebug.Log('filelist: the button was scrolled ' .. delta) end)
    w:Find('Box/Rich'):SetRichText('[url=on_link]news[/url]')
    TDDebug.Log('filelist: the first screen is shown')
  end)
end

function main()
  TDDebug.Log('filelist: main')
  net = NetWraper.Create(SOCKET_KEY)
  net:SetConnectCallBack(function() net:Send({ mi = 100001, text = 'hello' }) end)
  net:SetConnectFailCallBack(function() TDDebug.Warn('filelist: the game server cannot be reached') end)
  net:SetCloseCallBack(function() TDDebug.Warn('filelist: the connection closed') end)
  net:Connect(SERVER_HOST, GAME_PORT)
  local assets = AssetBundleManage.GetInstance()
  assets.InitComplete = show_first_screen
  assets:Init()
end
