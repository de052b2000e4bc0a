Ext.define('$appnamespace$', {
    extend: 'Ext.app.ViewModel',
    alias: 'viewmodel.$safeitemnamelower$',
    data: {
        name: '$packagename$'
    }
});
