/*
 * The second part of Language. LanguageSelect reads the language code that the settings window
 * stores under HKCU\Software\BRIVERIA\CysaTo, folds it onto the twelve languages that window
 * offers and fills, in that language, the texts that the screens read.
 */
using Microsoft.Win32;

namespace MainPage
{
  internal partial class Language
  {
    /// <summary>
    /// Reads the stored code on every call; the value is a double quote followed by the code, and
    /// an empty value means 1033. An absent value is first stored as 1033, since the settings
    /// window reads it without a null check. The folded code goes into Lan and is returned.
    /// </summary>
    internal static int LanguageSelect()
    {
      // CreateSubKey opens the key for writing and creates it on first run, so the key exists for
      // the SetValue below.
      Regkey = Registry.CurrentUser.CreateSubKey(@"Software\BRIVERIA\CysaTo");
      if (Regkey.GetValue("Language") == null)
      {
        // The char '"' plus "1033" concatenates into a string: a quote followed by 1033.
        Regkey.SetValue("Language", '"' + "1033");
      }
      // After the default above, the value is present, so GetValue does not return null here. A
      // DWORD value would come back as an int, and ToString would still give its digits.
      string Stored = Regkey.GetValue("Language").ToString();
      // Regkey is a shared static field; it is closed and cleared before parsing, so the handle
      // does not stay open, whatever the parse gives.
      Regkey.Close();
      Regkey = null;

      int Code;
      // Turning the quote into a space and trimming leaves the number: "\"1041" becomes " 1041",
      // then "1041", then 1041. An empty value or one with other characters, such as "\"1041x",
      // fails TryParse.
      if (!int.TryParse(Stored.Replace('"', ' ').Trim(), out Code))
      {
        // The fallback code passes through the switch below like any other and lands in default.
        Code = 1033;
      }

      // The same folding as the settings window's Window_Loaded: a code it does not list is
      // English.
      switch (Code)
      {
        // The codes are Windows language IDs. The sublanguage sits above the low 10 bits, so the
        // variants of one language differ by multiples of 1024: 1028, 3076 and 4100 all fold onto
        // 1028.
        case 1028: case 3076: case 4100:
          Lan = 1028; break;
        // German: 1031 plus one to four times 1024, e.g. 1031 + 1024 = 2055.
        case 1031: case 2055: case 3079: case 4103: case 5127:
          Lan = 1031; break;
        // French: 1036, 2060, 3084, 4108 and 5132, each 1024 apart.
        case 1036: case 2060: case 3084: case 4108: case 5132:
          Lan = 1036; break;
        case 1040: case 2064:
          Lan = 1040; break;
        case 1042: case 1066:
          Lan = 1042; break;
        // Portuguese folds onto 2070, not 1046, so the dispatch below needs only a 2070 case.
        case 1046: case 2070:
          Lan = 2070; break;
        // The twenty Spanish codes are 1034 plus k·1024 for k from 0 to 19; for example, 1034 +
        // 2·1024 = 3082, the target, and 1034 + 19·1024 = 20490, the last one.
        case 1034: case 2058: case 3082: case 4106: case 5130: case 6154: case 7178: case 8202: case 9226: case 10250:
        case 11274: case 12298: case 13322: case 14346: case 15370: case 16394: case 17418: case 18442: case 19466: case 20490:
          Lan = 3082; break;
        case 1041: case 1049: case 1055: case 2052:
          // Japanese, Russian, Turkish and Simplified Chinese are already in the form the dispatch
          // expects, so the code is kept as read.
          Lan = Code; break;
        default:
          // Every other code, 1033 itself included, becomes 1033; a stored 2057, for instance,
          // gives English.
          Lan = 1033; break;
      }

      // Each language's own name, the same in every language.
      Text111 = "English";
      // These are set before the per-language method runs, and no such method assigns them, so the
      // language list keeps each name in its own script whatever Lan is.
      Text112 = "Français";
      Text113 = "Deutsch";
      Text114 = "Italiano";
      Text115 = "Español";
      Text116 = "Português";
      Text117 = "Русский";
      Text118 = "繁體中文";
      Text119 = "简体中文";
      Text120 = "日本語";
      Text121 = "한국어";
      Text123 = "Türkçe";
      // Assigned once here rather than in each language method, so it does not change with Lan.
      ASUSAPName = "ELVAVEL Armoury";

      // Lan now holds one of twelve codes: 1028, 1031, 1033, 1036, 1040, 1041, 1042, 1049, 1055,
      // 2052, 2070 or 3082. 1033 has no case of its own and is served by default. The methods
      // assign the same set of fields, so a later call after the stored code changes overwrites
      // every text of the previous language.
      switch (Lan)
      {
        case 1028: TraditionalChinese(); break;
        case 2052: SimplifiedChinese(); break;
        case 1036: French(); break;
        case 1041: Japanese(); break;
        case 1031: German(); break;
        case 1040: Italian(); break;
        case 1042: Korean(); break;
        case 2070: Portuguese(); break;
        case 1049: Russian(); break;
        case 3082: Spanish(); break;
        case 1055: Turkish(); break;
        default: English(); break;
      }

      // The message slots that the pop-ups read start with the plain title and no text.
      MessagetitText = Text052;
      // Cleared on every call, so any text left in it before is dropped.
      MessageText = "";
      // Returns the folded code, not the stored one: a stored 2058 returns 3082.
      return Lan;
    }

    /// <summary>
    /// The English texts, which also serve every code that folds to 1033. Text078 is the update
    /// pop-up's message and Text104 its title. Text079, also "Update", is its accepting button, and
    /// Text080 "Later" is its declining one.
    /// </summary>
    private static void English()
    {
      // Segoe UI is the font in every Latin- and Cyrillic-script method; only the Chinese,
      // Japanese and Korean methods choose other fonts.
      FontName = "Segoe UI";
      ShowAPP = "Show";
      EXIT = "Exit";
      NoFunction = "This button has no function.";
      NoLeftKey = "One button must keep the left click.";
      Text010 = "Cancel";
      Text027 = "Launch at startup";
      // After the dispatch, this title is also copied into MessagetitText.
      Text052 = "Notice";
      Text069 = "Settings";
      Text070 = "Firmware version";
      Text071 = "Software version";
      Text072 = "Check for updates";
      Text073 = "Close";
      Text074 = "No manual is available for this mouse.";
      Text075 = "The manual could not be opened.";
      Text076 = "Unsaved settings";
      Text077 = "Your software and firmware are up to date.";
      Text078 = "A new version is available. Download and install it now?";
      Text079 = "Update";
      Text080 = "Later";
      Text081 = "Cannot reach the update server. Try again?";
      Text082 = "The update was cancelled.";
      Text088 = "Checking for updates";
      Text089 = "Please wait...";
      Text090 = "Retry";
      Text091 = "Downloading";
      Text099 = "OK";
      Text102 = "No mouse found. Please connect a mouse.";
      Text103 = "Connection failed";
      Text104 = "Update";
      Text105 = "Downloading the update, please wait...";
      Text107 = "A new firmware is available. Update it now?";
      Text108 = "The mouse firmware must be updated. The firmware update tool starts now.";
      Text122 = "Some settings are not saved. Click OK to stay and save them.";
    }

    /// <summary>
    /// Traditional Chinese, reached from 1028, 3076 or 4100. Microsoft JhengHei becomes FontName
    /// for its script.
    /// </summary>
    private static void TraditionalChinese()
    {
      FontName = "Microsoft JhengHei";
      ShowAPP = "顯示";
      EXIT = "結束";
      NoFunction = "此按鍵沒有功能。";
      NoLeftKey = "必須保留一個按鍵為左鍵。";
      Text010 = "取消";
      Text027 = "開機時啟動";
      Text052 = "提示";
      Text069 = "設定";
      Text070 = "韌體版本";
      Text071 = "軟體版本";
      Text072 = "檢查更新";
      Text073 = "關閉";
      Text074 = "此滑鼠沒有說明手冊。";
      Text075 = "無法開啟說明手冊。";
      Text076 = "設定尚未儲存";
      Text077 = "軟體與韌體皆為最新版本。";
      Text078 = "有新版本可用。是否立即下載並安裝？";
      Text079 = "更新";
      Text080 = "稍後";
      Text081 = "無法連線到更新伺服器。是否重試？";
      Text082 = "已取消更新。";
      Text088 = "正在檢查更新";
      Text089 = "請稍候...";
      Text090 = "重試";
      Text091 = "正在下載";
      Text099 = "確定";
      Text102 = "找不到滑鼠，請連接滑鼠。";
      Text103 = "連線失敗";
      Text104 = "更新";
      Text105 = "正在下載更新，請稍候...";
      Text107 = "有新韌體可用。是否立即更新？";
      Text108 = "滑鼠韌體需要更新，即將啟動韌體更新工具。";
      Text122 = "部分設定尚未儲存。按「確定」留在此頁並儲存。";
    }

    /// <summary>
    /// Simplified Chinese, reached only from a stored 2052, with Microsoft YaHei as FontName.
    /// </summary>
    private static void SimplifiedChinese()
    {
      FontName = "Microsoft YaHei";
      ShowAPP = "显示";
      EXIT = "退出";
      NoFunction = "此按键没有功能。";
      NoLeftKey = "必须保留一个按键为左键。";
      Text010 = "取消";
      Text027 = "开机时启动";
      Text052 = "提示";
      Text069 = "设置";
      Text070 = "固件版本";
      Text071 = "软件版本";
      Text072 = "检查更新";
      Text073 = "关闭";
      Text074 = "此鼠标没有说明手册。";
      Text075 = "无法打开说明手册。";
      Text076 = "设置尚未保存";
      Text077 = "软件和固件均为最新版本。";
      Text078 = "有新版本可用。是否立即下载并安装？";
      Text079 = "更新";
      Text080 = "稍后";
      Text081 = "无法连接到更新服务器。是否重试？";
      Text082 = "已取消更新。";
      Text088 = "正在检查更新";
      Text089 = "请稍候...";
      Text090 = "重试";
      Text091 = "正在下载";
      Text099 = "确定";
      Text102 = "未找到鼠标，请连接鼠标。";
      Text103 = "连接失败";
      Text104 = "更新";
      Text105 = "正在下载更新，请稍候...";
      Text107 = "有新固件可用。是否立即更新？";
      Text108 = "鼠标固件需要更新，即将启动固件更新工具。";
      Text122 = "部分设置尚未保存。点击“确定”留在此页并保存。";
    }

    /// <summary>
    /// French, reached from 1036 or any of its four regional variants, such as 2060.
    /// </summary>
    private static void French()
    {
      FontName = "Segoe UI";
      ShowAPP = "Afficher";
      EXIT = "Quitter";
      NoFunction = "Ce bouton n'a aucune fonction.";
      NoLeftKey = "Un bouton doit garder le clic gauche.";
      Text010 = "Annuler";
      Text027 = "Lancer au démarrage";
      Text052 = "Avis";
      Text069 = "Paramètres";
      Text070 = "Version du micrologiciel";
      Text071 = "Version du logiciel";
      Text072 = "Rechercher des mises à jour";
      Text073 = "Fermer";
      Text074 = "Aucun manuel n'est disponible pour cette souris.";
      Text075 = "Impossible d'ouvrir le manuel.";
      Text076 = "Paramètres non enregistrés";
      Text077 = "Votre logiciel et votre micrologiciel sont à jour.";
      Text078 = "Une nouvelle version est disponible. La télécharger et l'installer maintenant ?";
      Text079 = "Mettre à jour";
      Text080 = "Plus tard";
      Text081 = "Impossible de joindre le serveur de mise à jour. Réessayer ?";
      Text082 = "La mise à jour a été annulée.";
      Text088 = "Recherche de mises à jour";
      Text089 = "Veuillez patienter...";
      Text090 = "Réessayer";
      Text091 = "Téléchargement";
      Text099 = "OK";
      Text102 = "Aucune souris détectée. Veuillez brancher une souris.";
      Text103 = "Échec de la connexion";
      Text104 = "Mise à jour";
      Text105 = "Téléchargement de la mise à jour, veuillez patienter...";
      Text107 = "Un nouveau micrologiciel est disponible. Le mettre à jour maintenant ?";
      Text108 = "Le micrologiciel de la souris doit être mis à jour. L'outil de mise à jour démarre.";
      Text122 = "Certains paramètres ne sont pas enregistrés. Cliquez sur OK pour rester et les enregistrer.";
    }

    /// <summary>
    /// Japanese, reached only from 1041, with Meiryo UI as FontName.
    /// </summary>
    private static void Japanese()
    {
      FontName = "Meiryo UI";
      ShowAPP = "表示";
      EXIT = "終了";
      NoFunction = "このボタンには機能がありません。";
      NoLeftKey = "左クリックを一つのボタンに残してください。";
      Text010 = "キャンセル";
      Text027 = "起動時に実行";
      Text052 = "お知らせ";
      Text069 = "設定";
      Text070 = "ファームウェアバージョン";
      Text071 = "ソフトウェアバージョン";
      Text072 = "アップデートを確認";
      Text073 = "閉じる";
      Text074 = "このマウスのマニュアルはありません。";
      Text075 = "マニュアルを開けませんでした。";
      Text076 = "未保存の設定";
      Text077 = "ソフトウェアとファームウェアは最新です。";
      Text078 = "新しいバージョンがあります。今すぐダウンロードしてインストールしますか？";
      Text079 = "更新";
      Text080 = "後で";
      Text081 = "アップデートサーバーに接続できません。再試行しますか？";
      Text082 = "アップデートはキャンセルされました。";
      Text088 = "アップデートを確認中";
      Text089 = "お待ちください...";
      Text090 = "再試行";
      Text091 = "ダウンロード中";
      Text099 = "OK";
      Text102 = "マウスが見つかりません。マウスを接続してください。";
      Text103 = "接続に失敗しました";
      Text104 = "アップデート";
      Text105 = "アップデートをダウンロードしています。お待ちください...";
      Text107 = "新しいファームウェアがあります。今すぐ更新しますか？";
      Text108 = "マウスのファームウェアを更新する必要があります。更新ツールを起動します。";
      Text122 = "保存されていない設定があります。OKをクリックするとこの画面に残って保存できます。";
    }

    /// <summary>
    /// German, reached from 1031 or any of its four regional variants, such as 2055 and 3079.
    /// </summary>
    private static void German()
    {
      FontName = "Segoe UI";
      ShowAPP = "Anzeigen";
      EXIT = "Beenden";
      NoFunction = "Diese Taste hat keine Funktion.";
      NoLeftKey = "Eine Taste muss den Linksklick behalten.";
      Text010 = "Abbrechen";
      Text027 = "Beim Systemstart ausführen";
      Text052 = "Hinweis";
      Text069 = "Einstellungen";
      Text070 = "Firmware-Version";
      Text071 = "Softwareversion";
      Text072 = "Nach Updates suchen";
      Text073 = "Schließen";
      Text074 = "Für diese Maus ist kein Handbuch verfügbar.";
      Text075 = "Das Handbuch konnte nicht geöffnet werden.";
      Text076 = "Nicht gespeicherte Einstellungen";
      Text077 = "Software und Firmware sind auf dem neuesten Stand.";
      Text078 = "Eine neue Version ist verfügbar. Jetzt herunterladen und installieren?";
      Text079 = "Aktualisieren";
      Text080 = "Später";
      Text081 = "Keine Verbindung zum Update-Server. Erneut versuchen?";
      Text082 = "Das Update wurde abgebrochen.";
      Text088 = "Suche nach Updates";
      Text089 = "Bitte warten...";
      Text090 = "Wiederholen";
      Text091 = "Download";
      Text099 = "OK";
      Text102 = "Keine Maus gefunden. Bitte schließen Sie eine Maus an.";
      Text103 = "Verbindung fehlgeschlagen";
      Text104 = "Update";
      Text105 = "Das Update wird heruntergeladen, bitte warten...";
      Text107 = "Eine neue Firmware ist verfügbar. Jetzt aktualisieren?";
      Text108 = "Die Firmware der Maus muss aktualisiert werden. Das Update-Tool wird jetzt gestartet.";
      Text122 = "Einige Einstellungen sind nicht gespeichert. Klicken Sie auf OK, um zu bleiben und sie zu speichern.";
    }

    /// <summary>
    /// Italian, reached from 1040 or 2064.
    /// </summary>
    private static void Italian()
    {
      FontName = "Segoe UI";
      ShowAPP = "Mostra";
      EXIT = "Esci";
      NoFunction = "Questo pulsante non ha alcuna funzione.";
      NoLeftKey = "Un pulsante deve mantenere il clic sinistro.";
      Text010 = "Annulla";
      Text027 = "Avvia all'accensione";
      Text052 = "Avviso";
      Text069 = "Impostazioni";
      Text070 = "Versione firmware";
      Text071 = "Versione software";
      Text072 = "Verifica aggiornamenti";
      Text073 = "Chiudi";
      Text074 = "Nessun manuale disponibile per questo mouse.";
      Text075 = "Impossibile aprire il manuale.";
      Text076 = "Impostazioni non salvate";
      Text077 = "Software e firmware sono aggiornati.";
      Text078 = "È disponibile una nuova versione. Scaricarla e installarla ora?";
      Text079 = "Aggiorna";
      Text080 = "Più tardi";
      Text081 = "Impossibile connettersi al server di aggiornamento. Riprovare?";
      Text082 = "L'aggiornamento è stato annullato.";
      Text088 = "Ricerca aggiornamenti";
      Text089 = "Attendere...";
      Text090 = "Riprova";
      Text091 = "Download";
      Text099 = "OK";
      Text102 = "Nessun mouse trovato. Collegare un mouse.";
      Text103 = "Connessione non riuscita";
      Text104 = "Aggiornamento";
      Text105 = "Download dell'aggiornamento in corso, attendere...";
      Text107 = "È disponibile un nuovo firmware. Aggiornarlo ora?";
      Text108 = "Il firmware del mouse deve essere aggiornato. Ora si avvia lo strumento di aggiornamento.";
      Text122 = "Alcune impostazioni non sono salvate. Fare clic su OK per restare e salvarle.";
    }

    /// <summary>
    /// Korean, reached from 1042 or 1066 after folding, with Malgun Gothic as FontName.
    /// </summary>
    private static void Korean()
    {
      FontName = "Malgun Gothic";
      ShowAPP = "표시";
      EXIT = "종료";
      NoFunction = "이 버튼에는 기능이 없습니다.";
      NoLeftKey = "한 버튼은 왼쪽 클릭을 유지해야 합니다.";
      Text010 = "취소";
      Text027 = "시작 시 실행";
      Text052 = "알림";
      Text069 = "설정";
      Text070 = "펌웨어 버전";
      Text071 = "소프트웨어 버전";
      Text072 = "업데이트 확인";
      Text073 = "닫기";
      Text074 = "이 마우스의 설명서가 없습니다.";
      Text075 = "설명서를 열 수 없습니다.";
      Text076 = "저장되지 않은 설정";
      Text077 = "소프트웨어와 펌웨어가 최신 버전입니다.";
      Text078 = "새 버전이 있습니다. 지금 다운로드하여 설치하시겠습니까?";
      Text079 = "업데이트";
      Text080 = "나중에";
      Text081 = "업데이트 서버에 연결할 수 없습니다. 다시 시도하시겠습니까?";
      Text082 = "업데이트가 취소되었습니다.";
      Text088 = "업데이트 확인 중";
      Text089 = "잠시 기다려 주십시오...";
      Text090 = "다시 시도";
      Text091 = "다운로드 중";
      Text099 = "확인";
      Text102 = "마우스를 찾을 수 없습니다. 마우스를 연결하십시오.";
      Text103 = "연결 실패";
      Text104 = "업데이트";
      Text105 = "업데이트를 다운로드하는 중입니다. 잠시 기다려 주십시오...";
      Text107 = "새 펌웨어가 있습니다. 지금 업데이트하시겠습니까?";
      Text108 = "마우스 펌웨어를 업데이트해야 합니다. 업데이트 도구를 시작합니다.";
      Text122 = "저장되지 않은 설정이 있습니다. 확인을 누르면 이 화면에 남아 저장할 수 있습니다.";
    }

    /// <summary>
    /// Portuguese, reached from 1046 or 2070 through the folded code 2070.
    /// </summary>
    private static void Portuguese()
    {
      FontName = "Segoe UI";
      ShowAPP = "Mostrar";
      EXIT = "Sair";
      NoFunction = "Este botão não tem nenhuma função.";
      NoLeftKey = "Um botão tem de manter o clique esquerdo.";
      Text010 = "Cancelar";
      Text027 = "Iniciar com o sistema";
      Text052 = "Aviso";
      Text069 = "Definições";
      Text070 = "Versão do firmware";
      Text071 = "Versão do software";
      Text072 = "Procurar atualizações";
      Text073 = "Fechar";
      Text074 = "Não há manual disponível para este rato.";
      Text075 = "Não foi possível abrir o manual.";
      Text076 = "Definições não guardadas";
      Text077 = "O software e o firmware estão atualizados.";
      Text078 = "Está disponível uma nova versão. Transferir e instalar agora?";
      Text079 = "Atualizar";
      Text080 = "Mais tarde";
      Text081 = "Não é possível ligar ao servidor de atualizações. Tentar novamente?";
      Text082 = "A atualização foi cancelada.";
      Text088 = "A procurar atualizações";
      Text089 = "Aguarde...";
      Text090 = "Tentar novamente";
      Text091 = "A transferir";
      Text099 = "OK";
      Text102 = "Nenhum rato encontrado. Ligue um rato.";
      Text103 = "Falha na ligação";
      Text104 = "Atualização";
      Text105 = "A transferir a atualização, aguarde...";
      Text107 = "Está disponível um novo firmware. Atualizar agora?";
      Text108 = "O firmware do rato tem de ser atualizado. A ferramenta de atualização vai iniciar.";
      Text122 = "Existem definições não guardadas. Clique em OK para ficar e guardá-las.";
    }

    /// <summary>
    /// Russian, reached only from 1049; it keeps Segoe UI for Cyrillic text as well.
    /// </summary>
    private static void Russian()
    {
      FontName = "Segoe UI";
      ShowAPP = "Показать";
      EXIT = "Выход";
      NoFunction = "Эта кнопка не имеет функции.";
      NoLeftKey = "Одна кнопка должна сохранять левый щелчок.";
      Text010 = "Отмена";
      Text027 = "Запускать при старте системы";
      Text052 = "Уведомление";
      Text069 = "Настройки";
      Text070 = "Версия прошивки";
      Text071 = "Версия ПО";
      Text072 = "Проверить обновления";
      Text073 = "Закрыть";
      Text074 = "Для этой мыши нет руководства.";
      Text075 = "Не удалось открыть руководство.";
      Text076 = "Несохранённые настройки";
      Text077 = "ПО и прошивка обновлены.";
      Text078 = "Доступна новая версия. Загрузить и установить сейчас?";
      Text079 = "Обновить";
      Text080 = "Позже";
      Text081 = "Нет связи с сервером обновлений. Повторить?";
      Text082 = "Обновление отменено.";
      Text088 = "Проверка обновлений";
      Text089 = "Подождите...";
      Text090 = "Повторить";
      Text091 = "Загрузка";
      Text099 = "ОК";
      Text102 = "Мышь не найдена. Подключите мышь.";
      Text103 = "Ошибка подключения";
      Text104 = "Обновление";
      Text105 = "Загрузка обновления, подождите...";
      Text107 = "Доступна новая прошивка. Обновить сейчас?";
      Text108 = "Прошивку мыши нужно обновить. Сейчас запустится программа обновления.";
      Text122 = "Некоторые настройки не сохранены. Нажмите ОК, чтобы остаться и сохранить их.";
    }

    /// <summary>
    /// Spanish, reached from any of the twenty codes that fold onto 3082.
    /// </summary>
    private static void Spanish()
    {
      FontName = "Segoe UI";
      ShowAPP = "Mostrar";
      EXIT = "Salir";
      NoFunction = "Este botón no tiene ninguna función.";
      NoLeftKey = "Un botón debe conservar el clic izquierdo.";
      Text010 = "Cancelar";
      Text027 = "Iniciar con el sistema";
      Text052 = "Aviso";
      Text069 = "Configuración";
      Text070 = "Versión del firmware";
      Text071 = "Versión del software";
      Text072 = "Buscar actualizaciones";
      Text073 = "Cerrar";
      Text074 = "No hay manual disponible para este ratón.";
      Text075 = "No se pudo abrir el manual.";
      Text076 = "Configuración sin guardar";
      Text077 = "El software y el firmware están actualizados.";
      Text078 = "Hay una nueva versión disponible. ¿Descargarla e instalarla ahora?";
      Text079 = "Actualizar";
      Text080 = "Más tarde";
      Text081 = "No se puede conectar con el servidor de actualizaciones. ¿Reintentar?";
      Text082 = "La actualización se canceló.";
      Text088 = "Buscando actualizaciones";
      Text089 = "Espere...";
      Text090 = "Reintentar";
      Text091 = "Descargando";
      Text099 = "Aceptar";
      Text102 = "No se encontró ningún ratón. Conecte un ratón.";
      Text103 = "Error de conexión";
      Text104 = "Actualización";
      Text105 = "Descargando la actualización, espere...";
      Text107 = "Hay un nuevo firmware disponible. ¿Actualizarlo ahora?";
      Text108 = "Hay que actualizar el firmware del ratón. Se inicia la herramienta de actualización.";
      Text122 = "Hay ajustes sin guardar. Haga clic en Aceptar para quedarse y guardarlos.";
    }

    /// <summary>
    /// Turkish, reached only from 1055; like the other methods, it overwrites the same fields as
    /// English.
    /// </summary>
    private static void Turkish()
    {
      FontName = "Segoe UI";
      ShowAPP = "Göster";
      EXIT = "Çıkış";
      NoFunction = "Bu düğmenin bir işlevi yok.";
      NoLeftKey = "Bir düğme sol tıklamayı korumalıdır.";
      Text010 = "İptal";
      Text027 = "Başlangıçta çalıştır";
      Text052 = "Bildirim";
      Text069 = "Ayarlar";
      Text070 = "Donanım yazılımı sürümü";
      Text071 = "Yazılım sürümü";
      Text072 = "Güncellemeleri denetle";
      Text073 = "Kapat";
      Text074 = "Bu fare için kılavuz yok.";
      Text075 = "Kılavuz açılamadı.";
      Text076 = "Kaydedilmemiş ayarlar";
      Text077 = "Yazılım ve donanım yazılımı güncel.";
      Text078 = "Yeni bir sürüm var. Şimdi indirip yüklensin mi?";
      Text079 = "Güncelle";
      Text080 = "Daha sonra";
      Text081 = "Güncelleme sunucusuna bağlanılamıyor. Yeniden denensin mi?";
      Text082 = "Güncelleme iptal edildi.";
      Text088 = "Güncellemeler denetleniyor";
      Text089 = "Lütfen bekleyin...";
      Text090 = "Yeniden dene";
      Text091 = "İndiriliyor";
      Text099 = "Tamam";
      Text102 = "Fare bulunamadı. Lütfen bir fare bağlayın.";
      Text103 = "Bağlantı başarısız";
      Text104 = "Güncelleme";
      Text105 = "Güncelleme indiriliyor, lütfen bekleyin...";
      Text107 = "Yeni bir donanım yazılımı var. Şimdi güncellensin mi?";
      Text108 = "Farenin donanım yazılımı güncellenmeli. Güncelleme aracı şimdi başlıyor.";
      Text122 = "Bazı ayarlar kaydedilmedi. Kalıp kaydetmek için Tamam'a tıklayın.";
    }
  }
}
