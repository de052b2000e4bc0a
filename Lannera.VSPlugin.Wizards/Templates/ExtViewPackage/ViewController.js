Ext.define('$appnamespace$', {
    extend: 'Ext.app.ViewController',
    alias: 'controller.$safeitemnamelower$'
});
